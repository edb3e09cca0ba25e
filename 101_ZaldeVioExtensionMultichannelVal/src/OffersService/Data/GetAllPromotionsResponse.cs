namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents response to GetAllPromotions() operation
    /// </summary>
    [DataContract]
    public class GetAllPromotionsResponse
    {
        /// <summary>
        /// Gets or sets the array of promotions
        /// </summary>
        [DataMember(Name = "promotions")]
        public PromotionItem[] Promotions { get; set; }
    }
}
