namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents arguments for RegisterUser operation. Besides data members already available,
    /// PPV-988 defines some new ones that are required for the communication between the POS device
    /// and the Offers Service; in order to support new functionalities with as little effort as 
    /// possible, we extended the standard to encompass the requirements specified in PPV-988.
    /// </summary>
    [DataContract]
    public class RegisterUserArguments
    {
        /// <summary>
        /// Gets or sets the email address as a unique identifier of a customer.
        /// </summary>
        [DataMember(Name = "email", IsRequired = true)]
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the password that the user will use to access his offers.
        /// </summary>
        [DataMember(Name = "password", IsRequired = true)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the user's salutation.
        /// </summary>
        [DataMember(Name = "salutation", IsRequired = true)]
        public string Salutation { get; set; }

        /// <summary>
        /// Gets or sets the first name of the user.
        /// </summary>
        [DataMember(Name = "firstName", IsRequired = true)]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name of the user.
        /// </summary>
        [DataMember(Name = "lastName", IsRequired = true)]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the zipcode where this user lives.
        /// </summary>
        [DataMember(Name = "zipcode", IsRequired = true)]
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets the flag indicating whether customer is opted in for communications.
        /// </summary>
        [DataMember(Name = "optInForCommunicationChannel", IsRequired = true)]
        public bool OptInForCommunicationChannel { get; set; }

        /// <summary>
        /// Gets or sets the tag ID.
        /// </summary>
        [DataMember(Name = "tagId")]
        public string TagId { get; set; }

        /// <summary>
        /// Gets or sets the user's birthday. Optional parameter.
        /// </summary>
        [DataMember(Name = "birthday", IsRequired = false, EmitDefaultValue = false)]
        public string Birthday { get; set; }

        /// <summary>
        /// Gets or sets an optional array of preferred offer categories that the user might be interested in.
        /// </summary>
        [DataMember(Name = "preferredCategories", IsRequired = false, EmitDefaultValue = false)]
        public int[] PreferredCategories { get; set; }

        /// <summary>
        /// Gets or sets the MobileDeviceId. This is used to remotely register the device the user is having on hand
        /// at registration time, as long as the device is new. Cannot be used to update the device's TagId.
        /// </summary>
        [DataMember(Name = "mobileDeviceId")]
        public string MobileDeviceId { get; set; }
        
        /// <summary>
        /// Gets or sets the public IP of the client (simulated device) that triggered this call.
        /// </summary>
        [DataMember(Name = "captchaRemoteIp")]
        public string CaptchaRemoteIp { get; set; }

        /// <summary>
        /// Gets or sets the captcha challenge string.
        /// </summary>
        [DataMember(Name = "captchaChallenge")]
        public string CaptchaChallenge { get; set; }

        /// <summary>
        /// Gets or sets the captcha response string.
        /// </summary>
        [DataMember(Name = "captchaResponse")]
        public string CaptchaResponse { get; set; }

        /// <summary>
        /// Gets or sets the SessionId. This is usually returned with other methods, but RegisterUser may be called
        /// before we could establish a connection to the OE, so we provide the means to return a SessionId here.
        /// </summary>
        [DataMember(Name = "sessionId", EmitDefaultValue = false, IsRequired = false)]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the Role of the user. Can be also set as part of the AssociateNfc* call. Expected values: "staff", "customer"(default)
        /// </summary>
        [DataMember(Name = "role", EmitDefaultValue = false, IsRequired = false)]
        public string Role { get; set; }

        /// <summary>
        /// Gets or sets the store id information associated with this customer. Only 0 is supported at this time.
        /// Basically, this is just for future reference, because this method depends on the proper device to be found in the client's network.
        /// </summary>
        [DataMember(Name = "storeId", EmitDefaultValue = false, IsRequired = false)]
        public int StoreId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device being used by the customer has NFC capabilities.
        /// </summary>
        [DataMember(Name = "deviceHasNfc")]
        public bool DeviceHasNfc { get; set; }
    }
}
