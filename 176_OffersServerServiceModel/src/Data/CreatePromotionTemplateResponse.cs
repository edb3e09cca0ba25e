/*
 * Reply carrying the numeric id of a created promotion template.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class CreatePromotionTemplateResponse
    {
        [DataMember(Name = "promotionTemplateId")]
        public long PromotionTemplateId { get; set; }
    }
}
