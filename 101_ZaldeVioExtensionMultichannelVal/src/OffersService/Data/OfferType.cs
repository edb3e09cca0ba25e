/*
 * Offer kinds numbered 0 to 4, where Reward is 0 and therefore the default; each EnumMember fixes
 * the serialized name to the member's own name.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    [DataContract]
    public enum OfferType
    {
        [EnumMember(Value = "Reward")]
        Reward = 0,
        [EnumMember(Value = "Weekly")]
        Weekly = 0x01,
        [EnumMember(Value = "LimitedTime")]
        LimitedTime = 0x02,
        [EnumMember(Value = "Everyday")]
        Everyday = 0x03,
        [EnumMember(Value = "Frequency")]
        Frequency = 0x04
    }
}
