namespace PromotionEngine.Core
{
    /// <summary>
    /// Indicates the behavior on item sorting when multiple options available
    /// </summary>
    public enum ItemSortMethod : short
    {
        /// <summary>Order the most expensive items first.</summary>
        MostExpensiveFirst = 0,

        /// <summary>Order the cheapest items first.</summary>
        CheapestFirst = 1
    }
}
