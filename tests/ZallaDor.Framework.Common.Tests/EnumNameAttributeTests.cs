/*
 * Tests EnumNameAttribute: its name and description are read from an enum field through
 * reflection. Equality and hash code depend on both parts, and IsDefaultAttribute is true only
 * when both are empty.
 */
using System.Reflection;
using Xunit;
using ZallaDor.Framework.Common;

namespace ZallaDor.Framework.Common.Tests
{
    public class EnumNameAttributeTests
    {
        private enum Sample
        {
            [EnumName("first", "The first value")]
            First
        }

        [Fact]
        public void IsReadOffTheEnumField()
        {
            var attribute = typeof(Sample).GetField("First").GetCustomAttribute<EnumNameAttribute>();
            Assert.Equal("first", attribute.Name);
            Assert.Equal("The first value", attribute.Description);
        }

        [Fact]
        public void ComparesNameAndDescription()
        {
            var a = new EnumNameAttribute("A", "B");
            Assert.Equal(a, new EnumNameAttribute("A", "B"));
            Assert.Equal(a.GetHashCode(), new EnumNameAttribute("A", "B").GetHashCode());
            // The same name without a description is a different value, and comparing with a
            // string returns false rather than throwing.
            Assert.NotEqual(a, new EnumNameAttribute("A"));
            Assert.False(a.Equals("A"));
        }

        [Fact]
        public void IsDefaultOnlyWhenNameAndDescriptionAreEmpty()
        {
            // The parameterless constructor counts as default, like explicit empty strings; a name
            // alone does not.
            Assert.True(new EnumNameAttribute().IsDefaultAttribute());
            Assert.True(new EnumNameAttribute(string.Empty, string.Empty).IsDefaultAttribute());
            Assert.False(new EnumNameAttribute("A").IsDefaultAttribute());
        }
    }
}
