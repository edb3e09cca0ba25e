namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a customer's complete profile and her offers.
    /// </summary>
    [DataContract]
    public class CustomerInfoWithOffers : CustomerInfo
    {
        /// <summary>
        /// Gets or sets the user's offers.
        /// </summary>
        [DataMember(Name = "offers")]
        public List<OfferInfo> Offers { get; set; }
    }
}
