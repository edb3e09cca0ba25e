/*
 * Display-name choices with implicit values 0, 1 and 2, so reordering the members changes the
 * numbers they carry.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    [DataContract]
    public enum DisplayNamePreference
    {
        [EnumMember]
        SalutationLastName,
        [EnumMember]
        FirstName,
        [EnumMember]
        None
    }
}
