/*
 * Bit-flag offer-type notification choices that combine with bitwise OR: YourOffers|Everyday is
 * 0x02|0x08 = 0x0A, and None (0) means no type is selected.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    [DataContract, Flags]
    public enum OfferTypeNotificationPreference
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        YourOffers = 0x02,
        [EnumMember()]
        Limited = 0x04,
        [EnumMember]
        Everyday = 0x08,
        [EnumMember]
        Frequency = 0x10,
    }
}
