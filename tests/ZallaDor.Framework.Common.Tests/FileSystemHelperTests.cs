/*
 * Tests FileSystemHelper against a throwaway temporary folder: combining paths and file names,
 * listing files through a regex, loading file text and Base64, and the existence checks on the
 * permission methods. The constructor builds a fixed tree of a.txt, b.log and sub/c.txt before
 * each test, and Dispose deletes it recursively afterwards. The listing assertions depend on
 * exactly these three files.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using ZallaDor.Framework.Common;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common.Tests
{
    public class FileSystemHelperTests : IDisposable
    {
        /// <summary>
        /// Each instance gets a new GUID folder name. xUnit makes one instance per test, so tests
        /// never see each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public FileSystemHelperTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "sub"));
            // The text is non-ASCII and written as UTF-8, so the load tests check real decoding
            // rather than plain ASCII.
            File.WriteAllText(Path.Combine(_folder, "a.txt"), "příliš", Encoding.UTF8);
            File.WriteAllText(Path.Combine(_folder, "b.log"), "b");
            File.WriteAllText(Path.Combine(_folder, "sub", "c.txt"), "c");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void CombinesPathsAndFileNames()
        {
            Assert.Equal(Path.Combine("a", "b", "c"), FileSystemHelper.CombinePath("a", "b", "c"));
            Assert.Equal(Path.Combine("dir", "name") + ".txt", FileSystemHelper.CombineFileName("dir", "name", "txt"));
            // The extension is expected to work with or without its leading dot and give the same
            // "name.txt" either way.
            Assert.Equal(Path.Combine("dir", "name") + ".txt", FileSystemHelper.CombineFileName("dir", "name", ".txt"));
        }

        [Fact]
        public void CombinePathRefusesNoPaths()
        {
            // With no paths, the expected failure text is the EXC_Objects_Equal resource formatted
            // with two zeros. AssertHelperTests.Fails receives that text along with the call.
            AssertHelperTests.Fails(StringHelper.Format(Resources.EXC_Objects_Equal, 0, 0), () => FileSystemHelper.CombinePath());
            // A lone null is passed as the params array itself, not as one null element.
            Assert.Throws<BradatiaValidationException>(() => FileSystemHelper.CombinePath(null));
        }

        [Fact]
        public void GetsFilesByRegex()
        {
            // The upper-case pattern still matches a.txt while sub/c.txt is left out. So the test
            // expects the short overload to search only the top folder and to ignore case.
            Assert.Equal(new[] { Path.Combine(_folder, "a.txt") }, FileSystemHelper.GetFiles(_folder, @"\.TXT$"));
            var all = FileSystemHelper.GetFiles(_folder, @"\.txt$", RegexOptions.None, SearchOption.AllDirectories);
            // The results are sorted because directory listings come back in no guaranteed order.
            Array.Sort(all);
            Assert.Equal(new[] { Path.Combine(_folder, "a.txt"), Path.Combine(_folder, "sub", "c.txt") }, all);
            // sub holds only c.txt, so the *.log file pattern leaves nothing for the regex to
            // test.
            Assert.Empty(FileSystemHelper.GetFiles(Path.Combine(_folder, "sub"), "x", RegexOptions.None, "*.log"));
        }

        [Fact]
        public void LoadsFiles()
        {
            var file = Path.Combine(_folder, "a.txt");
            Assert.Equal("příliš", FileSystemHelper.LoadFile(file));
            Assert.Equal("příliš", FileSystemHelper.LoadFile(file, Encoding.UTF8));
            // Encoding.UTF8.GetBytes adds no byte-order mark, but File.WriteAllText with
            // Encoding.UTF8 writes one. The expected value is therefore the Base64 of the text's
            // bytes, not of the raw file.
            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("příliš")), FileSystemHelper.LoadFileBase64(file, Encoding.UTF8));
        }

        [Fact]
        public void PermissionsRefuseMissingFoldersAndFiles()
        {
            var missing = Path.Combine(_folder, "missing");
            // The folder is never created, so each permission method must refuse before touching
            // any access rules. The directory methods give the folder message and the file methods
            // give the file message.
            AssertHelperTests.Fails(Resources.EXC_FolderDoesNotExist, () => FileSystemHelper.AddDirectoryPermission(missing, "user", FileSystemRights.Read, AccessControlType.Allow));
            AssertHelperTests.Fails(Resources.EXC_FolderDoesNotExist, () => FileSystemHelper.RemoveDirectoryPermission(missing, "user", FileSystemRights.Read, AccessControlType.Allow));
            AssertHelperTests.Fails(Resources.EXC_FileDoesNotExist, () => FileSystemHelper.AddFilePermission(missing, "user", FileSystemRights.Read, AccessControlType.Allow));
            AssertHelperTests.Fails(Resources.EXC_FileDoesNotExist, () => FileSystemHelper.RemoveFilePermission(missing, "user", FileSystemRights.Read, AccessControlType.Allow));
        }
    }
}
