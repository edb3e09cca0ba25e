using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    /// <summary>
    /// A configuration parameter was given a value (or default) it cannot hold.
    /// </summary>
    [Serializable]
    public class InvalidParameterValueException : ArgumentException
    {
        public InvalidParameterValueException()
        {
        }

        public InvalidParameterValueException(string message)
            : base(message)
        {
        }

        public InvalidParameterValueException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected InvalidParameterValueException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
