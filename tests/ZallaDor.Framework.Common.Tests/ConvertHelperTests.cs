/*
 * Tests the ConvertHelper.GetValue overloads. Text is parsed as the type of the default, and the
 * default is returned for empty, null, unparsable or out-of-range input. Booleans are written as
 * "1" or "0".
 */
using System;
using Xunit;
using ZallaDor.Framework.Common;

namespace ZallaDor.Framework.Common.Tests
{
    public class ConvertHelperTests
    {
        [Fact]
        public void ParsesValuesAndFallsBackToTheDefault()
        {
            Assert.Equal(42L, ConvertHelper.GetValue("42", 5L));
            Assert.Equal(5L, ConvertHelper.GetValue("abc", 5L));
            Assert.Equal(5L, ConvertHelper.GetValue(string.Empty, 5L));

            var fallback = new DateTime(2000, 1, 1);
            Assert.Equal(new DateTime(2020, 1, 31), ConvertHelper.GetValue("2020-01-31", fallback));
            Assert.Equal(fallback, ConvertHelper.GetValue("not a date", fallback));

            Assert.Equal(7, ConvertHelper.GetValue("7", 1));
            // 3000000000 is larger than int.MaxValue, 2147483647, so the int overload returns the
            // default 1 instead of overflowing.
            Assert.Equal(1, ConvertHelper.GetValue("3000000000", 1));
            Assert.Equal(1, ConvertHelper.GetValue(null, 1));
        }

        [Fact]
        public void ReadsTheBooleanSpellings()
        {
            Assert.True(ConvertHelper.GetValue("True", false));
            Assert.True(ConvertHelper.GetValue("YES", false));
            Assert.True(ConvertHelper.GetValue("1", false));
            // The false spellings are tested with default true, so "no" and "0" must really be
            // read rather than fallen back on.
            Assert.False(ConvertHelper.GetValue("no", true));
            Assert.False(ConvertHelper.GetValue("0", true));
            Assert.True(ConvertHelper.GetValue("on", true));
            Assert.False(ConvertHelper.GetValue(string.Empty, false));
        }

        [Fact]
        public void WritesBooleanAsOneOrZero()
        {
            Assert.Equal("1", ConvertHelper.GetValue(true));
            Assert.Equal("0", ConvertHelper.GetValue(false));
            // Round trip: false is written as "0", which reads back as false even with default
            // true.
            Assert.False(ConvertHelper.GetValue(ConvertHelper.GetValue(false), true));
        }
    }
}
