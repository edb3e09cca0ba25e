namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics.Enums
{
    /// <summary>
    /// Custom metric indexes with a fixed translation to Adobe's products and purchase variables.
    /// </summary>
    public enum CustometricFIxedFields
    {
        OrderItemCode,
        OrderItems,
        OrderItemDetails,
        OrderDetails,
        OrderTotals
    }
}
