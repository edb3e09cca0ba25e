namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    /// <summary>
    /// Status flag for active version of products. For non-active products flag the reason for the inactivity.
    /// </summary>
    public enum ProductDbStatusCode
    {
        /// <summary>
        /// Active.
        /// </summary>
        Active = 0, 

        /// <summary>
        /// Inactive.
        /// </summary>
        Inactive = 1, 

        /// <summary>
        /// Replaced by a later record in this same table.
        /// </summary>
        Replaced = 2, 

        /// <summary>
        /// Invalidated by a future a future record version in the ValidityNumbers Table.
        /// </summary>
        ValidityNumber = 3, 

        /// <summary>
        /// Undefined or invalid.
        /// </summary>
        UndefinedValidity = 4,

        // Further values named by callers built against another version of this enum.
        NotAvailable = 5,
        Build = 6
    }
}
