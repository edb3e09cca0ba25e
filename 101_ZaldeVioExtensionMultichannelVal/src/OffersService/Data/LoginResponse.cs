namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents response to Login call.
    /// </summary>
    [DataContract]
    public class LoginResponse
    {
        /// <summary>
        /// Gets or sets the ID of the session.
        /// </summary>
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the information whether user that was just logged in is confirmed.
        /// </summary>
        [DataMember(Name = "confirmed")]
        public bool Confirmed { get; set; }
    }
}
