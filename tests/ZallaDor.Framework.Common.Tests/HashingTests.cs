/*
 * Checks Hashing's string and file digests against fixed expected values in both of its output
 * forms, and checks that it rejects an algorithm value it does not support.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using ZallaDor.Framework.Common.Security;

namespace ZallaDor.Framework.Common.Tests
{
    public class HashingTests
    {
        [Fact]
        public void HashesStringsAndFiles()
        {
            // When the last argument is false, the digest comes back as hyphen-separated
            // upper-case hex pairs. When it is true, as on the next line, the digest comes back as
            // Base64.
            Assert.Equal("BA-78-16-BF-8F-01-CF-EA-41-41-40-DE-5D-AE-22-23-B0-03-61-A3-96-17-7A-9C-B4-10-FF-61-F2-00-15-AD",
                Hashing.GetStringHash("abc", Encoding.ASCII, HashAlgorithms.SHA256, false));
            Assert.Equal("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", Hashing.GetStringHash("abc", Encoding.ASCII, HashAlgorithms.SHA1, true));

            var file = Path.GetTempFileName();
            try
            {
                // File.WriteAllText without an encoding writes UTF-8 with no byte-order mark, so
                // the file holds exactly the ASCII bytes of "abc".
                File.WriteAllText(file, "abc");
                Assert.Equal("90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72", Hashing.GetFileHash(file, HashAlgorithms.MD5, false));
                // This is the same MD5 digest as above, given as Base64 instead of hex.
                Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", Hashing.GetFileHash(file, HashAlgorithms.MD5, true));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RefusesAnUnsupportedAlgorithm()
        {
            // 99 is cast into the enum as a value the test treats as unsupported, and the
            // resulting ArgumentException must name the hashAlgorithm parameter.
            Assert.Equal("hashAlgorithm", Assert.Throws<ArgumentException>(() => Hashing.GetStringHash("abc", Encoding.ASCII, (HashAlgorithms)99, false)).ParamName);
        }
    }
}
