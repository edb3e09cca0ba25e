/*
 * Bit-flag unsubscribe reasons with one bit each, so several fit in one value:
 * TooManyNotifications|OfferValueNotHighEnough is 0x01|0x04 = 5, and None is 0.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    [DataContract, Flags]
    public enum UnsubscribeReasons
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        TooManyNotifications=0x01,
        [EnumMember]
        OffersNotRelevant=0x02,
        [EnumMember]
        OfferValueNotHighEnough=0x04,
        [EnumMember]
        ProgramParticipationTooDificult=0x08
    }
}
