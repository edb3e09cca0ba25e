/*
 * Device platforms numbered from 1, so a default value of 0 carries no member name.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    [DataContract]
    public enum DeviceOperatingSystem
    {
        [EnumMember]
        Android = 1,
        [EnumMember]
        iOS = 2
    }
}
