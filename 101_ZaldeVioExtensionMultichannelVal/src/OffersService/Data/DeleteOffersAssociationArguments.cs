namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments for deleting offer associations. OfferIds may list several offers in
    /// one call.
    /// </summary>
    [DataContract]
    public class DeleteOffersAssociationArguments
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets offer's ids to be deleted
        /// </summary>
        [DataMember(Name = "offerIds")]
        public long[] OfferIds { get; set; }
    }
}
