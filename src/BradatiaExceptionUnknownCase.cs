using System;
using System.Runtime.Serialization;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common
{
    [Serializable]
    public class BradatiaExceptionUnknownCase : BradatiaException
    {
        /// <summary>
        /// Builds the message from the EXC_ProgramErrorUnknownCase resource, with caseName and
        /// caseValue as its two arguments. A call with a format string and exactly one string
        /// argument binds here, not to the params overload.
        /// </summary>
        public BradatiaExceptionUnknownCase(string caseName, string caseValue)
            : base(string.Format(Resources.EXC_ProgramErrorUnknownCase, caseName, caseValue)) { }

        /// <summary>
        /// Needed to rebuild the exception on deserialization. No fields are added here, so the
        /// base types restore all state.
        /// </summary>
        protected BradatiaExceptionUnknownCase(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public BradatiaExceptionUnknownCase() { }

        /// <summary>
        /// Initializes a new instance of the BradatiaExceptionUnknownCase class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public BradatiaExceptionUnknownCase(string message)
            : base(message) { }

        /// <summary>
        /// Constructs a new instance of BradatiaExceptionUnknownCase, using a formatted string for
        /// the exception message.
        /// </summary>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaExceptionUnknownCase(string format, params object[] args)
            : base(format, args) { }

        /// <summary>
        /// Constructs a new instance of BradatiaExceptionUnknownCase, taking an existing exception
        /// as an argument.
        /// </summary>
        /// <param name="innerException">Exception that is the cause of this exception</param>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaExceptionUnknownCase(Exception innerException, string format, params object[] args)
            : base(innerException, format, args) { }
    }
}
