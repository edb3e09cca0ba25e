/*
 * Request pairing a required session id with optional unsubscribe reasons, left at their default
 * value when omitted.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class SetUnsubscribeReasonsArguments
    {
        [DataMember(Name = "sessionId", IsRequired = true)]
        public string SessionId { get; set; }

        [DataMember(Name = "reasons", IsRequired = false)]
        public UnsubscribeReasons Reasons { get; set; } 
    }
}
