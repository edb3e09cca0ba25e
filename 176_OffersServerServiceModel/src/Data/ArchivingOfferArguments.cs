/*
 * Request naming a session and the offer id to archive; neither member is marked required.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class ArchivingOfferArguments
    {
        [DataMember(Name="sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "offerId")]
        public long OfferId { get; set; }
    }
}
