using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Exceptions
{
    /// <summary>
    /// This class represents the base fault class for serialization.
    /// </summary>
    [DataContract]
    public abstract class OffersServiceFault 
    {
        /// <summary>
        /// The error code for this exception.
        /// </summary>
        [DataMember]
        public ErrorCode ErrorCode { get; set; }
    }
}
