namespace SYROTO.NewPOS.Communication
{
    /// <summary>
    /// Determines the actual event that is related to the synchronous message
    /// </summary>
    internal enum EventQueryType
    {
        /// <summary>
        /// The message is a Query
        /// </summary>
        Query,

        /// <summary>
        /// The message is a DialogResponse
        /// </summary>
        DialogResponse,

        /// <summary>
        /// Screen has changed
        /// </summary>
        ScreenChange
    }
}
