namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    /// <summary>
    /// Has DataMember without DataContract, so the attribute has no effect and public members are
    /// serialized.
    /// </summary>
    public class NotificationResponse
    {
        public NotificationResponse()
        {
        }

        /// <summary>
        /// Gets or sets the NotificationResponseCode.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public NotificationResponseCode ResponseCode { get; set; }
    }
}
