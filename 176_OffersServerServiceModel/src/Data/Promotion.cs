using System;
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    /// <summary>
    /// Lets the user choose in which circumstances he would like to receive notifications
    /// </summary>
    [DataContract]
    [Flags]
    public enum OfferTypeNotificationPreference
    {
        /// <summary>
        /// There is no 0x1 member; YourOffers starts at 0x2. Values combine by OR, e.g. Limited |
        /// Everyday = 0xC.
        /// </summary>
        [EnumMember]
        None = 0x0,
        [EnumMember]
        YourOffers = 0x2,
        [EnumMember]
        Limited = 0x4,
        [EnumMember]
        Everyday = 0x8,
        [EnumMember]
        Frequency = 0x10
    }

    /// <summary>
    /// Implicit numbering: Before24Hrs is 1, Before36Hrs 2, Before48Hrs 3; reordering changes
    /// stored values.
    /// </summary>
    [DataContract]
    public enum OfferExpirationNotificationPreference
    {
        [EnumMember]
        Never = 0,                // don't notify
        [EnumMember]
        Before24Hrs,
        [EnumMember]
        Before36Hrs,
        [EnumMember]
        Before48Hrs
    }

    /// <summary>
    /// Each member has an explicit EnumMember Value, so the wire name is fixed even if the C#
    /// member is renamed.
    /// </summary>
    [DataContract]
    public enum OfferType
    {
        [EnumMember(Value="Reward")]
        Reward = 0,        // Reward offers, aka "Your offers"
        [EnumMember(Value="Weekly")]
        Weekly = 1,        // Offers valid only for a specific weekday within a week
        [EnumMember(Value="LimitedTime")]
        LimitedTime = 2,   // Offers with a maximum number of redeemings that automatically expires 
        [EnumMember(Value="Everyday")]
        Everyday = 3,       // Offers valid everyday
        [EnumMember(Value="Frequency")]
        Frequency = 4       // Offers with a valid period (time between uses)
    }
}
