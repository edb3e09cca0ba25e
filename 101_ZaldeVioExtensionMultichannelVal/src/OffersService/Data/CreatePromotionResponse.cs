namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the response to a CreatePromotion operation.
    /// </summary>
    [DataContract]
    public class CreatePromotionResponse
    {
        /// <summary>
        /// Gets or sets the promotion ID associated with this promotion.
        /// </summary>
        [DataMember(Name = "promotionId")]
        public long PromotionId { get; set; }
    }
}
