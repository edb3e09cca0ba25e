namespace PromotionEngine.Core
{
    /// <summary>
    /// Only Manual takes a consumer-entered code; the other three are applied automatically from
    /// volume criteria. Values are numbered implicitly, so Manual is zero and is the default.
    /// </summary>
    public enum RedemptionMode
    {
        /// <summary>
        /// The consumer specifies the coupon code.
        /// </summary>
        Manual,
        /// <summary>
        /// The consumer does not specify a coupon code, and the redemption engine considers volume criteria on the total amount of the transaction.
        /// </summary>
        OnTotal,
        /// <summary>
        /// The consumer does not specify a coupon code, and the redemption engine considers volume criteria on the quantity of a certain product.
        /// </summary>
        OnItemSold,
        /// <summary>
        /// The consumer does not specify a coupon code, and the redemption engine considers volume criteria on the tender type (e.g. pay by cash, or credit card).
        /// </summary>
        OnTender
    }
}
