namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    /// <summary>
    ///  The price code values.
    /// </summary>
    public enum PriceCode
    {
        /// <summary>
        /// The eat in.
        /// </summary>
        EatIn = 0,

        /// <summary>
        /// The take out.
        /// </summary>
        TakeOut = 1,

        /// <summary>
        /// The other.
        /// </summary>
        Other = 2,

        // Further values named by callers built against another version of this enum.
        NoPriceDefaultSalesItem = 3
    }
}
