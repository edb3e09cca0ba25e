namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents promotion entry.
    /// </summary>
    [DataContract]
    public class PromotionItem
    {
        /// <summary>
        /// Gets or sets the promotion id.
        /// </summary>
        [DataMember(Name = "id")]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the promotion name.
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the promotion short description.
        /// </summary>
        [DataMember(Name = "shortDescription")]
        public string ShortDescription { get; set; }

        /// <summary>
        /// Gets or sets the promotion long description.
        /// </summary>
        [DataMember(Name = "longDescription")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Gets or sets the promotion parameters.
        /// </summary>
        [DataMember(Name = "parameters")]
        public Dictionary<string, string> Parameters { get; set; }     
    }
}
