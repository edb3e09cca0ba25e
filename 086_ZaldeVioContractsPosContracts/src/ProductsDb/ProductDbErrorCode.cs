namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    /// <summary>
    /// Error codes for Product Table Method calls.
    /// </summary>
    public enum ProductDbErrorCode
    {
        /// <summary>
        /// Method call was succesful.
        /// </summary>
        NoError, 

        /// <summary>
        /// Record that was queried doesn't exist on this table.
        /// </summary>
        NotFound, 

        /// <summary>
        /// Attempted to save a record with an empty table entry.
        /// </summary>
        EmptyEntry, 

        /// <summary>
        /// Unexpected database error occured.
        /// </summary>
        UnexpectedError 
    }
}
