namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Represents detailed information about a customer that usually remains unchanged during her
    /// communication with Offers Engine.
    /// </summary>
    [DataContract]
    public class PartialCustomerInfo
    {
        /// <summary>
        /// Gets or sets the ID of customer identified by a user account.
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates if customer is opted-in for marketing messages.
        /// </summary>
        [DataMember(Name = "optInForCommunicationChannel")]
        public bool OptInForCommunicationChannel { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates if customer is opted-in for surveys.
        /// </summary>
        [DataMember(Name = "optInForSurveys")]
        public bool OptInForSurveys { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates if customer is opted-in for program changes.
        /// </summary>
        [DataMember(Name = "optInForProgramChanges")]
        public bool OptInForProgramChanges { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates if customer is opted-in for constests.
        /// </summary>
        [DataMember(Name = "optInForContests")]
        public bool OptInForContests { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates if customer is opted-in for other marketing messages.
        /// </summary>
        [DataMember(Name = "optInForOtherMarketingMessages")]
        public bool OptInForOtherMarketingMessages { get; set; }

        /// <summary>
        /// Gets or sets the ZIP code of customer.
        /// </summary>
        [DataMember(Name = "zipCode")]
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets the birthday of the customer (optional).
        /// </summary>
        [DataMember(Name = "birthday", EmitDefaultValue = false)]
        public string Birthday { get; set; }
        
        /// <summary>
        /// Gets or sets the flag indicating whether the dialog that collects the remainder of registration info
        /// should be enabled. Note that the dialog is started only if it's enabled on the Device (POS) side.
        /// </summary>
        [DataMember(Name = "unfinishedProfile")]
        public bool UnfinishedProfile { get; set; }

        /// <summary>
        /// Gets or sets last modification date of any of the above.
        /// </summary>
        [DataMember(Name = "lastModification")]
        public DateTime LastModification { get; set; }

        /// <summary>
        /// Gets or sets the last modification date and time.
        /// </summary>
        [DataMember(Name = "lastModificationISO")]
        public string LastModificationISO
        {
            // Round-trip "o" text of LastModification. The suffix depends on its Kind, for example
            // Z for Utc.
            get { return this.LastModification.ToString("o"); }
            // Empty setter keeps deserialization working. The received text never overrides
            // LastModification.
            set { }
        }

        /// <summary>
        /// Gets or sets the last activity date and time.
        /// </summary>
        [DataMember(Name = "lastActivityAt")]
        public DateTime LastActivityAt { get; set; }

        /// <summary>
        /// Gets or sets the last activity date and time in ISO 8601 format.
        /// </summary>
        [DataMember(Name = "lastActivityAtISO")]
        public string LastActivityAtISO
        {
            // Same "o" formatting applied to LastActivityAt.
            get { return this.LastActivityAt.ToString("o"); }
            // Ignored on input, so the text always reflects LastActivityAt.
            set { }
        }

        /// <summary>
        /// Gets or sets the last login date and time.
        /// </summary>
        [DataMember(Name = "lastLogin")]
        public DateTime LastLogin { get; set; }

        /// <summary>
        /// Gets or sets the last login date and time in ISO 8601 format.
        /// </summary>
        [DataMember(Name = "lastLoginISO")]
        public string LastLoginISO
        {
            // Same "o" formatting applied to LastLogin. A default value yields
            // 0001-01-01T00:00:00.0000000.
            get { return this.LastLogin.ToString("o"); }
            // Ignored on input, so the text always reflects LastLogin.
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the customer is unsubscribed.
        /// </summary>
        [DataMember(Name = "unsubscribed")]
        public bool Unsubscribed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the unconfirmed flag is set for this customer.
        /// </summary>
        [DataMember(Name = "unconfirmed")]
        public bool Unconfirmed { get; set; }

        /// <summary>
        /// Gets or sets a collection of offer category IDs that the user is interested in.
        /// </summary>
        [DataMember(Name = "preferredOfferCategories")]
        public int[] PreferredOfferCategories { get; set; }	

        /// <summary>
        /// Gets or sets the customer's salutation.
        /// </summary>
        [DataMember(Name = "salutation")]
        public string Salutation { get; set; }

        /// <summary>
        /// Gets or sets the collection of notification entries (computed on the server side) for use by iOS devices.
        /// </summary>
        [DataMember(Name = "appNotificationPreferences")]
        public NotificationsPreferencesInfo AppNotificationPreferences { get; set; }

        /// <summary>
        /// Gets or sets the collection of notification entries (computed on the server side) for use by the email server component.
        /// </summary>
        [DataMember(Name = "emailNotificationPreferences")]
        public NotificationsPreferencesInfo EmailNotificationPreferences { get; set; }
    }
}
