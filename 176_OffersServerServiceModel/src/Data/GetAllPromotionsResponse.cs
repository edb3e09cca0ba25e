/*
 * Reply wrapping promotions as a PromotionItem array under the key promotions.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class GetAllPromotionsResponse
    {
        [DataMember(Name = "promotions")]
        public PromotionItem[] Promotions { get; set; }
    }
}
