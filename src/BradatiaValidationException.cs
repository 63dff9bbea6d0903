using System;
using System.Runtime.Serialization;

namespace ZallaDor.Framework.Common
{
    /// <summary>
    /// Represents an exception that is programmatically disregards user actions, for
    /// example, an invalid property value in a control.
    /// BradatiaValidationExceptions are always caught and handled in order for the
    /// program to continue execution.  They are never passed in to users.
    /// </summary>
    [Serializable]
    public class BradatiaValidationException : BradatiaException
    {
        /// <summary>
        /// A call passing a single string picks the message constructor below, so that text is kept
        /// as given. Only calls with extra arguments are run through StringHelper.Format.
        /// </summary>
        public BradatiaValidationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BradatiaValidationException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public BradatiaValidationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs a new instance of BradatiaValidationException, using a formatted string for
        /// the exception message.
        /// </summary>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaValidationException(string format, params object[] args)
            : base(StringHelper.Format(format, args))
        {
        }

        /// <summary>
        /// Constructs a new instance of BradatiaValidationException, taking an existing exception
        /// as an argument.
        /// </summary>
        /// <param name="innerException">Exception that is the cause of this exception</param>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaValidationException(Exception innerException, string format, params object[] args)
            : base(innerException, format, args)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized. No state is added beyond the base types, so
        /// passing both arguments on is all it needs.
        /// </summary>
        protected BradatiaValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
