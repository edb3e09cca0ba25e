/*
 * Data-contract enums used in service messages: combinable unsubscribe-reason flags, device
 * platform and name-display choice.
 */
using System;
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    /// <summary>
    /// Bits combine: 0x1 | 0x4 = 5 records both TooManyNotifications and OfferValueNotHighEnough.
    /// </summary>
    [DataContract]
    [Flags]
    public enum UnsubscribeReasons
    {
        [EnumMember]
        None = 0x0,
        [EnumMember]
        TooManyNotifications = 0x1,
        [EnumMember]
        OffersNotRelevant = 0x2,
        [EnumMember]
        OfferValueNotHighEnough = 0x4,
        [EnumMember]
        ProgramParticipationTooDificult = 0x8
    }

    [DataContract]
    public enum DeviceOperatingSystem
    {
        [EnumMember]
        Android = 1,
        [EnumMember]
        iOS = 2
    }

    [DataContract]
    public enum DisplayNamePreference
    {
        [EnumMember]
        SalutationLastName = 0,
        [EnumMember]
        FirstName,
        [EnumMember]
        None
    }
}
