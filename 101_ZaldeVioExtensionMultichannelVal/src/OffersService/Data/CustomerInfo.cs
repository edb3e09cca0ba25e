namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a customer's complete profile.
    /// </summary>
    [DataContract]
    public class CustomerInfo : PartialCustomerInfo
    {
        /// <summary>
        /// Gets or sets the customer's email address.
        /// </summary>
        [DataMember(Name = "email")]
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the customer's first name.
        /// </summary>
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the customer's last name.
        /// </summary>
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the customer's <see cref="DisplayNamePreference"/>.
        /// </summary>
        [DataMember(Name = "displayNamePreference")]
        public DisplayNamePreference DisplayNamePreference { get; set; }

        /// <summary>
        /// Gets or sets the customer's display name.
        /// </summary>
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the customer's tag id.
        /// </summary>
        [DataMember(Name = "tagId")]
        public string TagId { get; set; }

        /// <summary>
        /// Gets or sets the user's selected offer.
        /// </summary>
        [DataMember(Name = "selectedOffer")]
        public OfferInfo SelectedOffer { get; set; }

        /// <summary>
        /// Gets or sets the user's current loyalty information.
        /// </summary>
        [DataMember(Name = "loyaltyInfo")]
        public LoyaltyInfo LoyaltyInfo { get; set; }     
    }
}
