/*
 * Reply listing offer categories, each an integer id with a text description, under the key
 * categories.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class OfferCategoriesResponse
    {
        [DataMember(Name = "categories")]
        public OfferCategoryResponse[] Categories { get; set; }
    }

    [DataContract]
    public class OfferCategoryResponse
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }
    }
}
