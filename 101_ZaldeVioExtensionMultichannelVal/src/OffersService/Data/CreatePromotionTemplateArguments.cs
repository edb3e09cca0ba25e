namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments for CreatePromotionTemplate operation.
    /// </summary>
    [DataContract]
    public class CreatePromotionTemplateArguments
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the template XML to upload.
        /// </summary>
        [DataMember(Name = "templateXml")]
        public string TemplateXml { get; set; }
    }
}
