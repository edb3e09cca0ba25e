namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    public class Activation
    {
        /// <summary>
        /// this is the windows Product key used to activate windows
        /// </summary>
        [System.Xml.Serialization.XmlElement("windowsKey")]
        public string WindowsActivationKey { get; set; }

        /// <summary>
        /// Written as an XML attribute, unlike the other members, which are child elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("useKms")]
        public bool UseKms { get; set; }
        
        [System.Xml.Serialization.XmlElement("kms")]
        public string KmsServer { get; set; }
        
        /// <summary>
        /// Kept as a string, so the port is not checked as a number when the XML is read.
        /// </summary>
        [System.Xml.Serialization.XmlElement("kmsPort")]
        public string KmsPort { get; set; }
    }

}
