namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to GetOffersModifiedSince() operation.
    /// </summary>
    [DataContract]
    public class GetOffersModifiedSinceResponse
    {
        /// <summary>
        /// Gets or sets the entirety of user-linked offers modified since provided timestamp.
        /// </summary>
        [DataMember]
        public OfferItem[] ModifiedOffers { get; set; }
    }
}
