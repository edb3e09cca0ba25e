/*
 * Data-contract record that a parameter can carry; Section.LegacyLocationParameters collects every
 * parameter in a tree whose LegacyLocation is set.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Configuration
{
    [Serializable]
    [DataContract]
    public class LegacyLocation
    {
        [DataMember]
        public string ConfigurationType { get; set; }

        [DataMember]
        public string SectionName { get; set; }

        [DataMember]
        public string ParameterName { get; set; }

        [DataMember]
        public LegacyConverterEnum? LegacyConverter { get; set; }
    }
}
