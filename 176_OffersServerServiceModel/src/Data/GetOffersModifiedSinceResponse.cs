/*
 * Reply of changed offers; with no Name set, the wire key is ModifiedOffers.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class GetOffersModifiedSinceResponse
    {
        [DataMember]
        public OfferItem[] ModifiedOffers { get; set; }
    }
}
