using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    /// <summary>
    /// Base of the failures to talk to a service, whether a plugin's or an outside one.
    /// </summary>
    [Serializable]
    public class ServiceCommunicationException : Exception
    {
        public ServiceCommunicationException()
        {
        }

        public ServiceCommunicationException(string message)
            : base(message)
        {
        }

        public ServiceCommunicationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ServiceCommunicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
