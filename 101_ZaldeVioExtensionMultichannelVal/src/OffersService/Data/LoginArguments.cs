namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments to Login() call.
    /// </summary>
    [DataContract]
    public class LoginArguments
    {
        /// <summary>
        /// Gets or sets the user email address.
        /// </summary>
        [DataMember(Name = "userEmail")]
        public string UserEmail { get; set; }

        /// <summary>
        /// Gets or sets the user password.
        /// </summary>
        [DataMember(Name = "userPassword")]
        public string UserPassword { get; set; }

        /// <summary>
        /// Gets or sets the optional MobileDeviceId argument to Login(). This is used to remotely register
        /// the device the user is logging in from, as long as the device is new. Cannot be used to update or
        /// ignore the device's TagId.
        /// </summary>
        [DataMember(Name = "mobileDeviceId")]
        public string MobileDeviceId { get; set; }
    }
}
