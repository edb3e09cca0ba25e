/*
 * Defines the request bodies the service reads: login, profile update, selecting offers for the
 * next purchase, redeeming offers, and a password reset. Each class is a DataContract, and each
 * DataMember Name sets the camelCase field name used on the wire, which can differ from the
 * property name. None of these classes has DataAnnotations attributes, so Utils.Validate finds
 * nothing to reject in them. Required fields are enforced only through DataMember IsRequired, and
 * only in ResetPasswordArguments.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    #region Request Models

    [DataContract]
    public class LoginArguments
    {
        [DataMember(Name = "userEmail")]
        public string UserEmail { get; set; }

        [DataMember(Name = "userPassword")]
        public string UserPassword { get; set; }

        /// <summary>
        /// Also sent in SelectForNextPurchaseArguments and RegisterUserArguments under the same
        /// wire name.
        /// </summary>
        [DataMember(Name = "mobileDeviceId")]
        public string MobileDeviceId { get; set; }
    }

    [DataContract]
    public class UpdateUserArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Being nullable, an absent member deserializes as null rather than the enum's first
        /// value.
        /// </summary>
        [DataMember(Name = "displayNamePreference")]
        public DisplayNamePreference? DisplayNamePreference { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }

        [DataMember(Name = "birthday")]
        public string Birthday { get; set; }

        [DataMember(Name = "salutation")]
        public string Salutation { get; set; }

        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }

        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Clients must send the wire name exactly as written here, which differs from
        /// optInForCommunicationChannel in RegisterUserArguments.
        /// </summary>
        [DataMember(Name = "optIndForCommunicationChannel")]
        public bool? OptInForCommunicationChannel { get; set; }

        /// <summary>
        /// The opt-in flags are bool? so an omitted flag reads as null, which is distinct from an
        /// explicit false.
        /// </summary>
        [DataMember(Name = "optInForSurveys")]
        public bool? OptInForSurveys { get; set; }

        [DataMember(Name = "optInForProgramChanges")]
        public bool? OptInForProgramChanges { get; set; }

        [DataMember(Name = "optInForContests")]
        public bool? OptInForContests { get; set; }

        [DataMember(Name = "optInForOtherMarketingMessages")]
        public bool? OptInForOtherMarketingMessages { get; set; }

        [DataMember(Name = "tagId")]
        public string TagId { get; set; }

        [DataMember(Name = "zipCode")]
        public string ZipCode { get; set; }

        /// <summary>
        /// Read from the field preferredOffers, not preferredCategories; EmitDefaultValue false
        /// leaves a null array out when serializing.
        /// </summary>
        [DataMember(Name = "preferredOffers", EmitDefaultValue = false, IsRequired = false)]
        public int[] PreferredCategories { get; set; }
    }

    [DataContract]
    public class SelectForNextPurchaseArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Offer ids are long here, while user and store ids in RedeemOffersArguments are int.
        /// </summary>
        [DataMember(Name = "offerIds")]
        public long[] OfferIds { get; set; }

        [DataMember(Name = "mobileDeviceId")]
        public string MobileDeviceId { get; set; }
    }

    [DataContract]
    public class RedeemOffersArguments
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// A plain int, so an absent userId reads as 0 instead of failing.
        /// </summary>
        [DataMember(Name = "userId")]
        public int UserId { get; set; }

        [DataMember(Name = "offerIds")]
        public long[] OfferIds { get; set; }

        /// <summary>
        /// The wire name is spelled overriden and must be sent that way; when absent it reads as
        /// false.
        /// </summary>
        [DataMember(Name = "overriden")]
        public bool Overriden { get; set; }

        [DataMember(Name = "storeId")]
        public int StoreId { get; set; }
    }

    [DataContract]
    public class ResetPasswordArguments
    {
        /// <summary>
        /// IsRequired true on all three members makes DataContract deserialization fail when any of
        /// them is missing from the request.
        /// </summary>
        [DataMember(Name = "email", IsRequired = true)]
        public string Email { get; set; }

        [DataMember(Name = "resetCode", IsRequired = true)]
        public string ResetCode { get; set; }

        [DataMember(Name = "newPassword", IsRequired = true)]
        public string NewPassword { get; set; }
    }

    #endregion
}
