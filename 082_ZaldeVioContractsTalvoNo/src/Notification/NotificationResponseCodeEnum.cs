namespace ZaldeVio.Contracts.TalvoNo.Notification
{
    /// <summary>
    /// Enum list for notification response codes.
    /// MT for send message from POS to ZaldeVio 
    /// </summary>
    public enum NotificationResponseCodeEnum
    {
        /// <summary> Notification failed to process </summary>
        Error,

        /// <summary> Notification processed successfully </summary>
        Processed,
        Success = Processed  // name used by callers built against another version
    }
}
