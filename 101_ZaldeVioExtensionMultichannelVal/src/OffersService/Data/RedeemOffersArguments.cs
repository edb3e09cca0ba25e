namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments to RedeemOffers() call.
    /// </summary>
    [DataContract]
    public class RedeemOffersArguments
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the ID of user who want to redeem his offers.
        /// </summary>
        [DataMember(Name = "userId")]
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets offer's ids to be redeemed.
        /// </summary>
        [DataMember(Name = "offerIds")]
        public long[] OfferIds { get; set; }

        /// <summary>
        /// Gets or sets the boolean indicating whether or not this redeem is overriden.
        /// </summary>
        [DataMember(Name = "overriden")]
        public bool Overriden { get; set; }

        /// <summary>
        /// Gets or sets the ID of the store where this redeem took place
        /// </summary>
        [DataMember(Name = "storeId")]
        public int StoreId { get; set; }
    }
}
