/*
 * Customer profile contracts: a partial profile of opt-in flags, dates, categories and per-channel
 * notification preferences, and a full profile that adds identity, display name and a selected
 * offer. Each DateTime member has a string twin giving it in ISO 8601 round-trip form.
 */
using System;
using System.Runtime.Serialization;
namespace OffersServer.ServiceModel.Data
{
    /// <summary>
    /// Fields shared by both profiles; this type is also sent on its own in modified-since replies.
    /// </summary>
    [DataContract]
    public class PartialCustomerInfo
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "optInForCommunicationChannel")]
        public bool OptInForCommunicationChannel { get; set; }

        [DataMember(Name = "optInForSurveys")]
        public bool OptInForSurveys { get; set; }

        [DataMember(Name = "optInForProgramChanges")]
        public bool OptInForProgramChanges { get; set; }

        [DataMember(Name = "optInForContests")]
        public bool OptInForContests { get; set; }

        [DataMember(Name = "optInForOtherMarketingMessages")]
        public bool OptInForOtherMarketingMessages { get; set; }

        [DataMember(Name = "zipCode")]
        public string ZipCode { get; set; }

        /// <summary>
        /// Omitted from the output when null; the birthday is kept as free text, not as a date.
        /// </summary>
        [DataMember(Name = "birthday", EmitDefaultValue = false)]
        public string Birthday { get; set; }

        [DataMember(Name = "unfinishedProfile")]
        public bool UnfinishedProfile { get; set; }

        [DataMember(Name = "lastModification")]
        public DateTime LastModification { get; set; }

        /// <summary>
        /// The "o" format writes a trailing Z for Utc values, a zone offset for Local ones and
        /// neither for Unspecified ones.
        /// </summary>
        [DataMember(Name = "lastModificationISO")]
        public string LastModificationISO 
        { 
            get { return LastModification.ToString("o"); }
            // The serializer needs a set accessor on a data member; incoming values are discarded,
            // so the string always follows the DateTime.
            set { } // just to avoid seing in the WSDL 
        }

        [DataMember(Name = "lastActivityAt")]
        public DateTime LastActivityAt { get; set; }

        [DataMember(Name = "lastActivityAtISO")]
        public string LastActivityAtISO
        {
            get { return LastActivityAt.ToString("o"); }
            set { } // just to avoid seing in the WSDL 
        }

        [DataMember(Name = "lastLogin")]
        public DateTime LastLogin { get; set; }

        [DataMember(Name = "lastLoginISO")]
        public string LastLoginISO
        {
            get { return LastLogin.ToString("o"); }
            set { } // just to avoid seing in the WSDL 
        }

        [DataMember(Name = "unsubscribed")]
        public bool Unsubscribed { get; set; }

        [DataMember(Name = "unconfirmed")]
        public bool Unconfirmed { get; set; }

        [DataMember(Name = "preferredOfferCategories")]
        public int[] PreferredOfferCategories { get; set; }

        [DataMember(Name = "salutation")]
        public string Salutation { get; set; }

        [DataMember(Name = "appNotificationPreferences")]
        public NotificationsPreferencesInfo AppNotificationPreferences { get; set; }

        [DataMember(Name = "emailNotificationPreferences")]
        public NotificationsPreferencesInfo EmailNotificationPreferences { get; set; }
    }

    /// <summary>
    /// Preferences for one channel: an on/off switch, an offer-type choice and an
    /// expiration-notification choice.
    /// </summary>
    [DataContract]
    public class NotificationsPreferencesInfo
    {
        /// <summary>
        /// The serializer does not run constructors when reading, so a deserialized instance
        /// without "enabled" gets false, not true; OfferType and OfferExpiration start at their
        /// zero members, Only_EOffers and Two_Weeks.
        /// </summary>
        public NotificationsPreferencesInfo()
        {
            Enabled = true; // by default once the APP is downloaded we send notification
        }

        [DataMember(Name = "enabled")]
        public bool Enabled { get; set; }

        [DataMember(Name = "offerType")]
        public OfferTypeNotificationPreference OfferType { get; set; }

        [DataMember(Name = "offerExpiration")]
        public OfferExpirationNotificationPreference OfferExpiration { get; set; }
    }

    /// <summary>
    /// Under data contract inheritance, base members are written before derived ones, so a full
    /// profile serializes as the partial fields followed by the identity fields.
    /// </summary>
    [DataContract]
    public class CustomerInfo : PartialCustomerInfo
    {
        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }

        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        [DataMember(Name = "displayNamePreference")]
        public DisplayNamePreference DisplayNamePreference { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "tagId")]
        public string TagId { get; set; }

        /// <summary>
        /// OfferInfo as shown carries no DataContract attribute, so the serializer handles it
        /// through its public read/write properties.
        /// </summary>
        [DataMember(Name = "selectedOffer")]
        public OfferInfo SelectedOffer { get; set; }
    }
}
