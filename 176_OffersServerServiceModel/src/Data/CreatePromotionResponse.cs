/*
 * Reply carrying the numeric id assigned to a created promotion.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class CreatePromotionResponse
    {
        [DataMember(Name = "promotionId")]
        public long PromotionId { get; set; }
    }
}
