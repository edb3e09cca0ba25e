/*
 * Expiration reminder choices with explicit values; Never is 0, so a field left unset means no
 * reminder.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    [DataContract]
    public enum OfferExpirationNotificationPreference
    {
        [EnumMember]
        Never = 0,
        [EnumMember]
        Before24Hrs = 1,
        [EnumMember]
        Before36Hrs = 2,
        [EnumMember]
        Before48Hrs = 3,
    }

}
