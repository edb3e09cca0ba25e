using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data {

    /// <summary>
    /// Carries separate app and e-mail preferences; either may be absent and then deserializes as
    /// null.
    /// </summary>
    [DataContract]
    public class SetNotificationPreferencesArguments {

        /// <summary>
        /// Sets or gets the session identifier
        /// </summary>
        [DataMember(Name = "sessionId")]
        public String SessionId { get; set; }

        /// <summary>
        /// Sets or gets the app notification preferences
        /// </summary>
        [DataMember(Name = "app")]
        public NotificationsPreferencesInfo App { get; set; }

        /// <summary>
        /// Sets or gets the email notification preferences
        /// </summary>
        [DataMember(Name = "email")]
        public NotificationsPreferencesInfo Email { get; set; }
    }

    /// <summary>
    /// Represents a notification's preferences for valleRo
    /// </summary>
    [DataContract]
    public class NotificationsPreferencesInfo {

        /// <summary>
        /// Enabled defaults to true for objects built in code.
        /// </summary>
        public NotificationsPreferencesInfo() {
            // The data contract serializer does not run constructors, so a JSON body without
            // "enabled" still yields false, not true.
            Enabled = true;
        }

        /// <summary>
        /// Sets or gets whether this type of notification are enabled
        /// </summary>
        [DataMember(Name = "enabled")]
        public Boolean Enabled { get; set; }

        /// <summary>
        /// Sets or gets notification preferences about offer types
        /// </summary>
        [DataMember(Name = "offerType")]
        public OfferTypeNotificationPreference OfferType { get; set; }

        /// <summary>
        /// Sets or gets notification preferences about offers that are about to expire 
        /// </summary>
        [DataMember(Name = "offerExpiration")]
        public OfferExpirationNotificationPreference OfferExpiration { get; set; }
    }
}
