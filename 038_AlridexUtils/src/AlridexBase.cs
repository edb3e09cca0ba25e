using System.Xml;
using System.Xml.Linq;

namespace Alridex.Utils
{
    /// <summary>
    /// The older base of a display screen (the customer monitor is written against it): the same
    /// protocol as OrbBase, with INIT handed on as an XmlDocument and the INIT properties read
    /// as strings.
    /// </summary>
    public class AlridexBase : OrbBase
    {
        public AlridexBase(string[] args, AlridexSettings _baseSettings, string logSuffix)
            : base(args, _baseSettings, logSuffix)
        {
        }

        protected override string OnInitCommand(XDocument doc)
        {
            var xmlDocument = new XmlDocument();
            using (var reader = doc.CreateReader())
            {
                xmlDocument.Load(reader);
            }
            return OnInitCommand(xmlDocument);
        }

        protected virtual string OnInitCommand(XmlDocument doc)
        {
            return "";
        }

        public string GetPropertyValueString(string propertyName, string defaultValue)
        {
            return GetPropertyValue<string>(propertyName, defaultValue);
        }
    }
}
