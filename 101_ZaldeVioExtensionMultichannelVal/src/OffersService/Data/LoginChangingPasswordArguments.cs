namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments to LoginChangingPassword() call.
    /// </summary>
    [DataContract]
    public class LoginChangingPasswordArguments
    {
        /// <summary>
        /// Gets or sets the user email address.
        /// </summary>
        [DataMember(Name = "userEmail")]
        public string UserEmail { get; set; }

        /// <summary>
        /// Gets or sets the current user password.
        /// </summary>
        [DataMember(Name = "userPassword")]
        public string UserPassword { get; set; }

        /// <summary>
        /// Gets or sets the new user password.
        /// </summary>
        [DataMember(Name = "newUserPassword")]
        public string NewUserPassword { get; set; }
    }
}
