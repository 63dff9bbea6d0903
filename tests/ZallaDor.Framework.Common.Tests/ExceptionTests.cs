/*
 * Checks how the Bradatia exception family formats messages, keeps inner exceptions and survives
 * serialization. BradatiaException, BradatiaValidationException, BradatiaConfigurationException
 * and BradatiaExceptionUnknownCase are tested through their format-plus-arguments constructors,
 * their single-string constructors and their inner-exception overloads. One validation exception
 * is also written and read back through BinaryFormatter.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using ZallaDor.Framework.Common;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common.Tests
{
    public class ExceptionTests
    {
        [Fact]
        public void MessageIsFormattedWithArguments()
        {
            // Each constructor fills {0} and {1} from the trailing arguments in order, so the
            // first case gives "a 1 b".
            Assert.Equal("a 1 b", new BradatiaException("a {0} {1}", 1, "b").Message);
            Assert.Equal("v 2", new BradatiaValidationException("v {0}", 2).Message);
            Assert.Equal("c 3", new BradatiaConfigurationException("c {0}", 3).Message);
        }

        [Fact]
        public void SingleStringIsKeptAsGiven()
        {
            // With no arguments the text must stay literal, so the braces are kept rather than
            // read as a placeholder with nothing to fill it.
            Assert.Equal("{0} kept", new BradatiaException("{0} kept").Message);
            Assert.Equal("{0} kept", new BradatiaValidationException("{0} kept").Message);
            Assert.Equal("{0} kept", new BradatiaConfigurationException("{0} kept").Message);
        }

        [Fact]
        public void InnerExceptionIsKept()
        {
            var inner = new InvalidOperationException("inner");
            // The array is typed as BradatiaException, so it compiles only because the other three
            // types derive from it, and the loop checks every overload the same way.
            BradatiaException[] all =
            {
                new BradatiaException(inner, "m {0}", 1),
                new BradatiaValidationException(inner, "m {0}", 1),
                new BradatiaConfigurationException(inner, "m {0}", 1),
                new BradatiaExceptionUnknownCase(inner, "m {0}", 1)
            };
            foreach (var e in all)
            {
                Assert.Equal("m 1", e.Message);
                Assert.Same(inner, e.InnerException);
            }
        }

        [Fact]
        public void ComesBackWholeFromBinaryFormatter()
        {
            var original = new BradatiaValidationException(new InvalidOperationException("inner"), "bad {0}", "value");
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, original);
                // Rewinds the stream after writing, because otherwise Deserialize would start
                // reading at the end.
                stream.Position = 0;
                var copy = Assert.IsType<BradatiaValidationException>(formatter.Deserialize(stream));
                Assert.Equal("bad value", copy.Message);
                Assert.Equal("inner", Assert.IsType<InvalidOperationException>(copy.InnerException).Message);
            }
        }

        [Fact]
        public void UnknownCaseBuildsItsMessageFromTheResource()
        {
            var e = new BradatiaExceptionUnknownCase("Kind", "7");
            // The expected text is built from the same resource with the same two arguments, so
            // the test holds whatever the resource says. The next line adds that the case name
            // shows up in the message.
            Assert.Equal(string.Format(Resources.EXC_ProgramErrorUnknownCase, "Kind", "7"), e.Message);
            Assert.Contains("Kind", e.Message);
        }
    }
}
