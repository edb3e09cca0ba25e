namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents response to GetUserStatus operation.
    /// </summary>
    [DataContract]
    public class GetUserStatusResponse
    {
        /// <summary>
        /// Gets or sets the flag that is set if specified user is registered.
        /// </summary>
        [DataMember(Name = "registered")]
        public bool Registered { get; set; }

        /// <summary>
        /// Gets or sets the flag that is set if specified registered user is confirmed.
        /// </summary>
        [DataMember(Name = "confirmed")]
        public bool Confirmed { get; set; }

        /// <summary>
        /// Gets or sets the flag that is set if specified registered user just unsubscribed.
        /// </summary>
        [DataMember(Name = "unsubscribed")]
        public bool Unsubscribed { get; set; }
    }
}
