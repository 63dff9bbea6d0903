using System;
using System.Runtime.Serialization;

namespace ZallaDor.Framework.Common
{
    /// <summary>
    /// Exceptions thrown on behalf of the application are derived from BradatiaException.
    /// This allows the application to distinguish between expected errors it can recover
    /// from as opposed to unexpected exceptions.  It also gives a common interface for
    /// the handling of error exceptions.
    /// </summary>
    /// <remarks>
    /// An BradatiaException is never expected to be caught within the application.  The assumption
    /// is that the BradatiaException will eventually be passed to the user.  In the user interface
    /// layer, all user initiated functions are wrapped with Try..Catch.  This is the only
    /// location where exceptions are caught.  Any exceptions that are derived from BradatiaException
    /// are passed to the user.  Any Exceptions that are not derived from BradatiaException are
    /// handled as programming errors.  The user will receive generic messages about program
    /// errors.  Thus, application exceptions should always be completely user understandable.
    /// </remarks>
    [Serializable]
    public class BradatiaException : BaseApplicationException
    {
        /// <summary>
        /// Constructs a new instance of BradatiaException.
        /// </summary>
        public BradatiaException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BradatiaException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public BradatiaException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs a new instance of BradatiaException, using a formatted string for
        /// the exception message.
        /// </summary>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaException(string format, params object[] args) : base(StringHelper.Format(format, args))
        {
        }

        /// <summary>
        /// Constructs a new instance of BradatiaException, taking an existing exception
        /// as an argument.
        /// </summary>
        /// <param name="innerException">Exception that is the cause of this exception</param>
        /// <param name="format">String containing the message format.</param>
        /// <param name="args">Array of objects to be formatted in message.</param>
        public BradatiaException(Exception innerException, string format, params object[] args)
            : base(StringHelper.Format(format, args), innerException)
        {
        }

        /// <summary>
        /// Called by the runtime when deserializing, and the target of each derived serialization
        /// constructor shown here. None of those classes add fields, so the message, the inner
        /// exception and the rest of the state are restored by the base types alone. A subclass
        /// that adds fields must override GetObjectData to store them and read them back in its own
        /// serialization constructor, or they come back with default values.
        /// </summary>
        protected BradatiaException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
