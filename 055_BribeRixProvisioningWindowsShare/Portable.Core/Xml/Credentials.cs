using System.Xml.Serialization;

namespace BribeRix.Provisioning.Portable.Core.Xml
{
    /// <summary>
    /// A user name and password kept in a profile; the password is stored encrypted once saved.
    /// </summary>
    public class Credentials
    {
        [XmlElement("userName")]
        public string UserName { get; set; }

        [XmlElement("password")]
        public string Password { get; set; }

        [XmlElement("isPasswordEncrypted")]
        public bool IsPasswordEncrypted { get; set; }
    }
}
