using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data {

    /// <summary>
    /// Profile update request: nullable fields let a client send only what changes, since an
    /// omitted member stays null and can be told apart from false or a default enum value.
    /// </summary>
    [DataContract]
    public class UpdateUserArguments {

        /// <summary>
        /// The session identifier
        /// </summary>
        [DataMember(Name = "sessionId")]
        public String SessionId { get; set; }

        /// <summary>
        /// Sets or gets the name preference
        /// </summary>
        [DataMember(Name = "displayNamePreference")]
        public DisplayNamePreference? DisplayNamePreference { get; set; }

        /// <summary>
        /// Sets or gets the password
        /// </summary>
        [DataMember(Name = "password")]
        public String Password { get; set; }

        /// <summary>
        /// Sets or gets the birthday
        /// </summary>
        [DataMember(Name = "birthday")]
        public String Birthday { get; set; }

        /// <summary>
        /// Sets or gets the account holder’s salutation
        /// </summary>
        [DataMember(Name = "salutation")]
        public String Salutation { get; set; }

        /// <summary>
        /// Sets or gets the account holder’s first name
        /// </summary>
        [DataMember(Name = "firstName")]
        public String FirstName { get; set; }

        /// <summary>
        /// Sets or gets the account holder’s last name
        /// </summary>
        [DataMember(Name = "lastName")]
        public String LastName { get; set; }

        /// <summary>
        /// The wire key is spelled "optIndForCommunicationChannel" and differs from the property
        /// name; clients must send that exact key.
        /// </summary>
        [DataMember(Name = "optIndForCommunicationChannel")]
        public Boolean? OptInForCommunicationChannel { get; set; }

        /// <summary>
        /// Sets or gets whether the user wants to opt-in to participate in survey offers
        /// </summary>
        [DataMember(Name = "optInForSurveys")]
        public Boolean? OptInForSurveys { get; set; }

        /// <summary>
        /// Sets or gets whether the user wants to opt-in for program changes
        /// </summary>
        [DataMember(Name = "optInForProgramChanges")]
        public Boolean? OptInForProgramChanges { get; set; }

        /// <summary>
        /// Sets or gets whether the user wants to opt-in for contests
        /// </summary>
        [DataMember(Name = "optInForContests")]
        public Boolean? OptInForContests { get; set; }

        /// <summary>
        /// Sets or gets whether the user wants to opt-in to receive other types of marketing messages .
        /// </summary>
        [DataMember(Name = "optInForOtherMarketingMessages")]
        public Boolean? OptInForOtherMarketingMessages { get; set; }

        /// <summary>
        /// Sets or gets the tag identifier
        /// </summary>
        [DataMember(Name = "tagId")]
        public String TagId { get; set; }

        /// <summary>
        /// Sets or gets the zip code
        /// </summary>
        [DataMember(Name = "zipCode")]
        public String ZipCode { get; set; }

        /// <summary>
        /// Sets or gets the offer category identifiers
        /// </summary>
        [DataMember(Name = "preferredOffers", EmitDefaultValue = false, IsRequired = false)]
        public Int32[] PreferredCategories { get; set; }
    }
}
