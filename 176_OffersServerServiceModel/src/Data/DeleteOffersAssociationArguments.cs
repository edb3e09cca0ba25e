/*
 * Request naming a session and an array of offer ids whose associations are to be deleted.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class DeleteOffersAssociationArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "offerIds")]
        public long[] OfferIds { get; set; }   
    }
}
