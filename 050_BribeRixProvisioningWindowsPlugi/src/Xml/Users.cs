using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.User.Xml
{
    /// <summary>The users section of a profile: the device's users and which one logs on automatically.</summary>
    [XmlRoot("users")]
    public class Users : ActivePlugin, IDeepCloneable<Users>
    {
        public Users()
        {
            UserList = new List<User>();
        }

        [XmlElement("user")]
        public List<User> UserList { get; set; }

        public Users DeepClone()
        {
            return new Users
            {
                Path = Path,
                Position = Position,
                Critical = Critical,
                UserList = UserList.Select(user => user.DeepClone()).ToList()
            };
        }
    }

    /// <summary>A user of the device.</summary>
    public class User : IDeepCloneable<User>
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("password")]
        public string Password { get; set; }

        /// <summary>"Admin" or a standard user type.</summary>
        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("isAutoLogon")]
        public bool IsAutoLogon { get; set; }

        /// <summary>True when the password was typed in this session and is still plain text.</summary>
        [XmlIgnore]
        public bool PasswordChanged { get; set; }

        public User DeepClone()
        {
            return new User { Name = Name, Password = Password, Type = Type, IsAutoLogon = IsAutoLogon, PasswordChanged = PasswordChanged };
        }
    }
}
