namespace ZaldeVio.Plugin.OffersClient
{
    /// <summary>
    /// Represents a semi-redeemed offer. Has been requested but not selected or redeemed.
    /// </summary>
    public class UnredeemedOffer
    {
        /// <summary>
        /// Gets or sets the customer id for this offer.
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the id of this offer.
        /// </summary>
        public long OfferId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this offer was overriden by a cashier.
        /// </summary>
        public bool Overriden { get; set; }

        /// <summary>
        /// Gets or sets the generic coupon code of this offer.
        /// </summary>
        public string GenericCouponCode { get; set; }
    }
}
