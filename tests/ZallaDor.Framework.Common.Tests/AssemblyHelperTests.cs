using System;
using Xunit;
using ZallaDor.Framework.Common;

namespace ZallaDor.Framework.Common.Tests
{
    public class AssemblyHelperTests
    {
        [Fact]
        public void GivesTheAssemblyVersions()
        {
            Assert.Equal(new Version(2, 3, 4, 0), AssemblyHelper.GetCallingAssemblyVersion());
            Assert.Equal(new Version(1, 0, 0, 0), AssemblyHelper.GetAssemblyVersion(typeof(AssemblyHelper).Assembly));
        }

        [Fact]
        public void BitsPerByteIsEight()
        {
            Assert.Equal(8, MathHelper.BitsPerByte);
        }
    }
}
