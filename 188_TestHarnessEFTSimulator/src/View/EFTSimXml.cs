using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;

namespace TestHarness.EFTSimulator.View
{
    /// <summary>
    /// This the EFTSim.xml property.
    /// </summary>
    [XmlType("EFTSimXml")]
    public class EFTSimXml
    {
        /// <summary>
        /// This properti can contain a list of scenarios.
        /// </summary>
        public ObservableCollection<Scenario> Scenarios { get; set; }

        /// <summary>
        /// This property is only allowed to one instance on EFT Simxml.
        /// </summary>
        public Localization Localization { get; set; }

        /// <summary>
        /// XmlConfigurationName is only used in log text; the loader builds its path from its own
        /// literal.
        /// </summary>
        [XmlIgnore]
        public const string XmlConfigurationName = "EFTSim.xml";
    }

    /// <summary>
    /// This is the localization. It manage the internalization of the EFT Simulator.
    /// </summary>
    [XmlType("Localization")]
    public class Localization
    {
        /// <summary>
        /// This property manage the translation for each country.
        /// </summary>
        [XmlElement("CountryId")]
        public string CountryId { get; set; }
        /// <summary>
        /// This property manange the translation for each Language.
        /// </summary>
        [XmlElement("Language")]
        public string Language { get; set; }
    }

    /// <summary>
    /// When receive the return buffer from ASC
    /// </summary>
    [XmlType("Scenario")]
    public class Scenario
    {
        /// <summary>
        /// Description of scenario, will to be showed on listed scenario combo.
        /// </summary>
        [XmlAttribute("description")]
        public string Description { get; set; }

        /// <summary>
        /// When is a Test should be considered as result. [SendAuthResult or SendApprove]
        /// </summary>
        [XmlAttribute("returnBuffer")]
        public string ReturnBuffer { get; set; }

        /// <summary>
        /// When is a Test should be considered as approved or not.
        /// </summary>
        [XmlAttribute("hasApproved")]
        public string HasApproved { get; set; }

        /// <summary>
        /// This property must contain at least one message, message are the communication
        /// </summary>
        [XmlElement("Message")]
        public ObservableCollection<Message> Messages { get; set; }
    }

    /// <summary>
    /// When send the request buffer from ASC
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Backing field is kept separate so the getter can supply the default without changing
        /// what was deserialized.
        /// </summary>
        private string intervalMS;

        /// <summary>
        /// Message code used to send with the command message type.
        /// </summary>
        [XmlAttribute("code")]
        public string Code { get; set; }

        /// <summary>
        /// Small description of Scenario, to be showed on the listbox on the begining of messages
        /// </summary>
        [XmlAttribute("description")]
        public string Description { get; set; }

        /// <summary>
        /// This properti is the sleep interval to be send.
        /// </summary>
        [XmlAttribute("intervalMS")]
        public string IntervalMS
        {
            get
            {
                if (string.IsNullOrEmpty(intervalMS))
                {
                    // Absent or empty intervalMS defaults to 1000 milliseconds, which is why
                    // validation accepts it.
                    return "1000";
                }
                return intervalMS;
            }
            set
            {
                intervalMS = value;
            }
        }
    }
}
