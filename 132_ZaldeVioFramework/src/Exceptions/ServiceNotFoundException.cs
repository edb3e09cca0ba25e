using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    /// <summary>
    /// No running instance of a service contract was found for the routing asked for.
    /// </summary>
    [Serializable]
    public class ServiceNotFoundException : ServiceCommunicationException
    {
        public ServiceNotFoundException(Type serviceContract)
            : base("No instance of service {0} was found.".Fmt(serviceContract.FullName))
        {
        }

        protected ServiceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
