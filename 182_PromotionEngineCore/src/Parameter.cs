/*
 * Name, Type and an optional default value describe one parameter and serialize under the same
 * lowercase names through both data-contract and XML serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    [Serializable]
    [DataContract(Name = "Parameter")]
    public class Parameter
    {
        [DataMember(Name = "name", IsRequired = true)]
        [XmlAttribute("name")]
        public string Name { get; set; }

        [DataMember(Name = "type", IsRequired = true)]
        [XmlAttribute("type")]
        public ParameterType Type { get; set; }

        /// <summary>
        /// The default value is held as a string whatever the declared Type is, and data-contract
        /// serialization does not require it.
        /// </summary>
        [DataMember(Name = "defval", IsRequired = false)]
        [XmlAttribute("defval")]
        public string Defval { get; set; }
    }
}
