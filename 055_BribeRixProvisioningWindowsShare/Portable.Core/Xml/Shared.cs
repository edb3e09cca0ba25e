using System.Xml.Serialization;

namespace BribeRix.Provisioning.Portable.Core.Xml
{
    /// <summary>
    /// The "shared" section of a profile: the device's market, store and device numbers and the
    /// credentials that several plugins use.
    /// </summary>
    [XmlRoot("shared")]
    public class Shared
    {
        public Shared()
        {
            DomainCredentials = new Credentials();
            AutologonCredentials = new Credentials();
            DeviceType = new DeviceType();
        }

        /// <summary>The profile file this section was loaded from or saved to.</summary>
        [XmlIgnore]
        public string Filename { get; set; }

        /// <summary>True while the profile is a default profile that has not been saved under its own name.</summary>
        [XmlIgnore]
        public bool IsBaseProfile { get; set; }

        [XmlElement("countryName")]
        public string CountryName { get; set; }

        [XmlElement("countryCode")]
        public string CountryCode { get; set; }

        [XmlElement("storeNumber")]
        public string StoreNumber { get; set; }

        [XmlElement("deviceTypeName")]
        public string DeviceTypeName { get; set; }

        [XmlElement("deviceType")]
        public DeviceType DeviceType { get; set; }

        [XmlElement("deviceNumber")]
        public string DeviceNumber { get; set; }

        [XmlElement("computerNameOverride")]
        public string ComputerNameOverride { get; set; }

        [XmlElement("storeControllerIp")]
        public string StoreControllerIp { get; set; }

        [XmlElement("isAutologon")]
        public bool IsAutologon { get; set; }

        [XmlElement("domainCredentials")]
        public Credentials DomainCredentials { get; set; }

        [XmlElement("autologonCredentials")]
        public Credentials AutologonCredentials { get; set; }
    }
}
