/*
 * Exception type for failed communication with an external service, derived from
 * ServiceCommunicationException; its constructors only pass the message, inner exception or
 * serialization data on to the base.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    [Serializable]
    public class ExternalServiceCommunicationException : ServiceCommunicationException
    {
        public ExternalServiceCommunicationException()
        {
        }

        public ExternalServiceCommunicationException(string message)
            : base(message)
        {
        }

        public ExternalServiceCommunicationException(
            string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized; all state is restored through the base.
        /// </summary>
        protected ExternalServiceCommunicationException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
