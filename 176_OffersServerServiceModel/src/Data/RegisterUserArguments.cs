/*
 * Describes the registration request, pairing DataContract wire names with DataAnnotations rules
 * that Utils.Validate checks and joins into one message. Six string members carry Required: Email,
 * Password, Salutation, FirstName, LastName and ZipCode; Email must also pass EmailAddress. The
 * remaining members, such as the tag id, birthday, categories, device, captcha, session, role and
 * store fields, have no validation rules.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class RegisterUserArguments
    {
        /// <summary>
        /// EmailAddressAttribute accepts null, so a missing address is rejected by Required; these
        /// ErrorMessage strings are the text that ends up in the validation message.
        /// </summary>
        [EmailAddress(ErrorMessage = "The Email Address is not valid.")]
        [Required( ErrorMessage="The Email Address must not be empty.")]
        [DataMember( Name = "email", IsRequired = true )]
        public string Email { get; set; }

        /// <summary>
        /// DataMember IsRequired fails deserialization when the key is absent, while Required also
        /// rejects a null, empty or whitespace value at validation time.
        /// </summary>
        [DataMember( Name = "password", IsRequired = true )]
        [Required( ErrorMessage="The User Password must not be empty.")]
        public string Password { get; set; }

        [DataMember( Name = "salutation", IsRequired = true)]
        [Required( ErrorMessage="The Salutation must not be empty.")]
        public string Salutation { get; set; }

        [Required( ErrorMessage="The FirstName must not be empty.")]
        [DataMember( Name = "firstName", IsRequired = true )]
        public string FirstName { get; set; }

        [Required( ErrorMessage="The LastName must not be empty.")]
        [DataMember( Name = "lastName", IsRequired = true )]
        public string LastName { get; set; }

        [DataMember( Name = "zipcode", IsRequired = true )]
        [Required( ErrorMessage="The ZipCode must not be empty.")]
        public string ZipCode { get; set; }

        /// <summary>
        /// A non-nullable bool needs no Required attribute, because IsRequired already forces the
        /// key to be present.
        /// </summary>
        [DataMember(Name = "optInForCommunicationChannel", IsRequired = true)]
        public bool OptInForCommunicationChannel { get; set; }

        [DataMember( Name = "tagId")]
        public string TagId { get; set; }

        [DataMember( Name = "birthday", IsRequired = false, EmitDefaultValue=false)]
        public string Birthday { get; set; }

        /// <summary>
        /// EmitDefaultValue false leaves a null array out of serialized output.
        /// </summary>
        [DataMember( Name = "preferredCategories", IsRequired = false, EmitDefaultValue = false)]
        public int[] PreferredCategories { get; set; }

        [DataMember( Name = "mobileDeviceId")]
        public string MobileDeviceId { get; set; }

        [DataMember( Name = "captchaRemoteIp")]
        public string CaptchaRemoteIp { get; set; }

        [DataMember( Name = "captchaChallenge")]
        public string CaptchaChallenge { get; set; }

        [DataMember( Name = "captchaResponse")]
        public string CaptchaResponse { get; set; }

        [DataMember(Name = "sessionId", EmitDefaultValue=false, IsRequired=false)]
        public string SessionId { get; set; }

        [DataMember( Name = "role", EmitDefaultValue=false, IsRequired=false)]
        public string Role { get; set; }

        /// <summary>
        /// A plain int with EmitDefaultValue false: a value of 0 is not written out, and an absent
        /// storeId reads back as 0.
        /// </summary>
        [DataMember( Name = "storeId", EmitDefaultValue = false, IsRequired = false)]
        public int StoreId { get; set; }

        [DataMember( Name = "deviceHasNfc")]
        public bool DeviceHasNfc { get; set; }
    }
}
