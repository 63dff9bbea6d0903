using System;
using System.Runtime.Serialization;

namespace ZallaDor.Framework.Common
{
    /// <summary>
    /// Base of the exceptions thrown on behalf of the application.
    /// </summary>
    [Serializable]
    public class BaseApplicationException : ApplicationException
    {
        /// <summary>
        /// Constructs a new instance of BaseApplicationException.
        /// </summary>
        public BaseApplicationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BaseApplicationException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public BaseApplicationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BaseApplicationException class with a specified error message
        /// and the exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">Exception that is the cause of this exception.</param>
        public BaseApplicationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized.
        /// </summary>
        protected BaseApplicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
