using System;
using System.Runtime.Serialization;

namespace ZallaDor.Framework.Common
{
    [Serializable]
    public class BradatiaConfigurationException : BradatiaException
    {
        /// <summary>
        /// Of the constructors below, a call with only a string binds to the message overload, so
        /// braces in it are never read as placeholders.
        /// </summary>
        public BradatiaConfigurationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BradatiaConfigurationException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public BradatiaConfigurationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs a new instance of BradatiaConfigurationException, using a formatted string for
        /// the exception message.
        /// </summary>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaConfigurationException(string format, params object[] args)
            : base(StringHelper.Format(format, args))
        {
        }

        /// <summary>
        /// Constructs a new instance of BradatiaConfigurationException, taking an existing exception
        /// as an argument.
        /// </summary>
        /// <param name="innerException">Exception that is the cause of this exception</param>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaConfigurationException(Exception innerException, string format, params object[] args)
            : base(innerException, format, args)
        {
        }

        /// <summary>
        /// Required so a serialized instance can be deserialized. It adds no fields, so the base
        /// restores all state.
        /// </summary>
        protected BradatiaConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
