namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    /// <summary>
    /// Represents the available NotificationResponseCodes that occur when a notification request is processed.
    /// </summary>
    public enum NotificationResponseCode
    {
        /// <summary>
        /// Error is 0 and therefore the default value of a new response.
        /// </summary>
        Error,
        Processed
    }
}
