/*
 * An offer parameter with an id, a name and a value, reached through OfferData.Parameters and
 * serialized by data contract under lowercase names.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Offers
{
    [Serializable]
    [DataContract]
    public class ParameterData
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "value")]
        public string Value { get; set; }
    }
}
