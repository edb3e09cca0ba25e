namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments to ResetPassword() call.
    /// </summary>
    [DataContract]
    public class ResetPasswordArguments
    {
        /// <summary>
        /// Gets or sets the email address as a unique identifier of a customer.
        /// </summary>
        [DataMember(Name = "email", IsRequired = true)]
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the reset code (resulting from SendEmail).
        /// </summary>
        [DataMember(Name = "resetCode", IsRequired = true)]
        public string ResetCode { get; set; }

        /// <summary>
        /// Gets or sets the user new password.
        /// </summary>
        [DataMember(Name = "newPassword", IsRequired = true)]
        public string NewPassword { get; set; }
    }
}
