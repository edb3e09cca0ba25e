namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Response wrapper holding the list of offer categories.
    /// </summary>
    [DataContract]
    public class OfferCategoriesResponse
    {
        /// <summary>
        /// Gets or sets the offers categories.
        /// </summary>
        [DataMember(Name = "categories")]
        public OfferCategoryResponse[] Categories { get; set; }
    }
}
