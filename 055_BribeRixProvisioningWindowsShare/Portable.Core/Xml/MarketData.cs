using System.Collections.Generic;
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Portable.Core.Xml
{
    /// <summary>MarketData.xml: the markets and device types a profile can name.</summary>
    [XmlRoot("marketData")]
    public class MarketData
    {
        public MarketData()
        {
            Markets = new List<Market>();
            DeviceTypes = new List<DeviceType>();
        }

        [XmlArray("markets")]
        [XmlArrayItem("market")]
        public List<Market> Markets { get; set; }

        [XmlArray("deviceTypes")]
        [XmlArrayItem("deviceType")]
        public List<DeviceType> DeviceTypes { get; set; }
    }

    /// <summary>A market (country) and its code.</summary>
    public class Market
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("countryCode")]
        public string CountryCode { get; set; }
    }

    /// <summary>A kind of device and its code in computer names.</summary>
    public class DeviceType
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("code")]
        public string Code { get; set; }

        /// <summary>The font glyph shown for profiles of this device type.</summary>
        [XmlAttribute("icon")]
        public string Icon { get; set; }
    }
}
