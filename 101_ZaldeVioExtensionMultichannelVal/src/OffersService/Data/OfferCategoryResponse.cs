namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// One offer category. Its Id is the value clients place in preferred category arrays.
    /// </summary>
    [DataContract]
    public class OfferCategoryResponse
    {
        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the category description.
        /// </summary>
        [DataMember(Name = "description")]
        public string Description { get; set; }
    }
}
