/*
 * Timeout-specific external-service communication exception; since it derives from
 * ExternalServiceCommunicationException, handlers catching that type or
 * ServiceCommunicationException also catch it, and every constructor forwards to the base
 * unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    [Serializable]
    public class ExternalServiceTimeoutException : ExternalServiceCommunicationException
    {
        public ExternalServiceTimeoutException()
        {
        }

        public ExternalServiceTimeoutException(string message)
            : base(message)
        {
        }

        public ExternalServiceTimeoutException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ExternalServiceTimeoutException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
