namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the response to a CreatePromotionTemplate operation.
    /// </summary>
    [DataContract]
    public class CreatePromotionTemplateResponse
    {
        /// <summary>
        /// Gets or sets the template ID associated with this template.
        /// </summary>
        [DataMember(Name = "promotionTemplateId")]
        public long PromotionTemplateId { get; set; }
    }
}
