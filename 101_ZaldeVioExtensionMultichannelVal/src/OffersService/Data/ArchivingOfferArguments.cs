namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments for archiving a single offer, identified by OfferId, within the given
    /// session.
    /// </summary>
    [DataContract]
    public class ArchivingOfferArguments
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the id of the offer to be archived.
        /// </summary>
        [DataMember(Name = "offerId")]
        public long OfferId { get; set; }
    }
}
