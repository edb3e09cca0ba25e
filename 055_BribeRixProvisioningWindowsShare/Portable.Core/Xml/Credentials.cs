using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Portable.Core.Xml
{
    /// <summary>
    /// A user name and password kept in a profile; the password is stored encrypted once saved.
    /// </summary>
    public class Credentials : IDeepCloneable<Credentials>
    {
        [XmlElement("userName")]
        public string UserName { get; set; }

        [XmlElement("password")]
        public string Password { get; set; }

        [XmlElement("isPasswordEncrypted")]
        public bool IsPasswordEncrypted { get; set; }

        public Credentials DeepClone()
        {
            return (Credentials)MemberwiseClone();
        }
    }
}
