/*
 * Tests each AssertHelper check both ways. On matching input a check returns silently; otherwise
 * it throws BradatiaValidationException whose message is the named resource text, formatted with
 * the arguments shown. The temp folder and a new temp file supply real paths for the file and
 * folder checks, and a finally block deletes the file. The Fails helper is internal static so that
 * CertificateInfoTests can reuse it.
 */
using System;
using System.IO;
using Xunit;
using ZallaDor.Framework.Common;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common.Tests
{
    public class AssertHelperTests
    {
        /// <summary>
        /// Assert.Throws matches only the exact type, so a subclass of BradatiaValidationException
        /// fails the test, and the message must match character for character.
        /// </summary>
        internal static void Fails(string expectedMessage, Action assertion)
        {
            Assert.Equal(expectedMessage, Assert.Throws<BradatiaValidationException>(assertion).Message);
        }

        [Fact]
        public void PassesOnGoodInput()
        {
            var folder = Path.GetTempPath();
            var file = Path.GetTempFileName();
            try
            {
                // The explicit type argument is needed because a bare null gives the compiler no
                // type to infer.
                AssertHelper.AssertIsNull<string>(null);
                AssertHelper.AssertIsNotNull("x");
                AssertHelper.AssertIsEmpty(string.Empty);
                AssertHelper.AssertIsEmpty(new int[0]);
                AssertHelper.AssertIsNotEmpty("x");
                AssertHelper.AssertIsNotEmpty(new[] { 1 });
                AssertHelper.AssertIsType<ArgumentException>(new ArgumentException());
                AssertHelper.AssertIsBaseType<Exception>(new ArgumentException());
                AssertHelper.AssertIsString("x");
                AssertHelper.AssertAreEqual(1, 1);
                AssertHelper.AssertAreNotEqual(1, 2);
                AssertHelper.AssertFileExists(file);
                AssertHelper.AssertFolderExists(folder);
                // Appending ".missing" to the temp file name and putting a new GUID under the temp
                // folder give paths that are expected not to exist.
                AssertHelper.AssertFileDoesNotExists(file + ".missing");
                AssertHelper.AssertFolderDoesNotExists(Path.Combine(folder, Guid.NewGuid().ToString()));
            }
            finally
            {
                // Deleting in finally removes the file that GetTempFileName created, even when one
                // of the assertions throws.
                File.Delete(file);
            }
        }

        [Fact]
        public void NullAndEmptyFailWithTheirMessages()
        {
            // AssertIsNull on a non-null value and AssertIsEmpty on a null string fail with the
            // same not-initialized message, naming System.String, as AssertIsNotNull on null.
            Fails(StringHelper.Format(Resources.EXC_Object_Not_Initialized, "System.String"), () => AssertHelper.AssertIsNotNull<string>(null));
            Fails(StringHelper.Format(Resources.EXC_Object_Not_Initialized, "System.String"), () => AssertHelper.AssertIsNull("x"));
            Fails(StringHelper.Format(Resources.EXC_Object_Not_Initialized, "System.String"), () => AssertHelper.AssertIsEmpty((string)null));
            Fails(Resources.EXC_String_Is_Empty, () => AssertHelper.AssertIsNotEmpty(string.Empty));
            Fails(Resources.EXC_Array_Is_Empty, () => AssertHelper.AssertIsNotEmpty(new int[0]));
            Fails(Resources.EXC_String_Is_Not_Empty, () => AssertHelper.AssertIsEmpty("x"));
            Fails(Resources.EXC_Array_Is_Not_Empty, () => AssertHelper.AssertIsEmpty(new[] { 1 }));
        }

        [Fact]
        public void WrongTypeFails()
        {
            // The first format argument is the actual type's full name as a string and the second
            // is the expected Type; AssertIsString behaves as a type check against string.
            Fails(StringHelper.Format(Resources.EXC_Object_Not_Of_ExpectedType, "System.ArgumentException", typeof(Exception)),
                () => AssertHelper.AssertIsType<Exception>(new ArgumentException()));
            Fails(StringHelper.Format(Resources.EXC_Object_Not_Of_ExpectedBaseType, "System.Exception", typeof(ArgumentException)),
                () => AssertHelper.AssertIsBaseType<ArgumentException>(new Exception()));
            Fails(StringHelper.Format(Resources.EXC_Object_Not_Of_ExpectedType, "System.Int32", typeof(string)),
                () => AssertHelper.AssertIsString(1));
        }

        [Fact]
        public void EqualityFails()
        {
            Fails(StringHelper.Format(Resources.EXC_Objects_Not_Equal, 1, 2), () => AssertHelper.AssertAreEqual(1, 2));
            Fails(StringHelper.Format(Resources.EXC_Objects_Equal, "a", "a"), () => AssertHelper.AssertAreNotEqual("a", "a"));
        }

        [Fact]
        public void FilesAndFoldersFail()
        {
            var folder = Path.GetTempPath();
            var file = Path.GetTempFileName();
            try
            {
                Fails(Resources.EXC_FileDoesNotExist, () => AssertHelper.AssertFileExists(file + ".missing"));
                // A folder path fails AssertFileExists and a file path fails AssertFolderExists,
                // so each check tests the kind of entry, not just that the path exists.
                Fails(Resources.EXC_FileDoesNotExist, () => AssertHelper.AssertFileExists(folder));
                Fails(Resources.EXC_FolderDoesNotExist, () => AssertHelper.AssertFolderExists(file));
                Fails(Resources.EXC_FileExists, () => AssertHelper.AssertFileDoesNotExists(file));
                Fails(Resources.EXC_FolderExists, () => AssertHelper.AssertFolderDoesNotExists(folder));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
