namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    /// <summary>
    /// Numeric kinds stored in <see cref="Discount.DiscountType"/> for item promotions (same codes as 152's StldToSaleTransform).
    /// </summary>
    public enum DiscountType
    {
        Offer = 3,
        Reward = 4,
        Promotion = 5
    }
}
