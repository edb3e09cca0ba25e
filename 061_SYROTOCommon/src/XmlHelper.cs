using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace SYROTO.Common
{
    /// <summary>
    /// Reads attribute values of the kiosk's XML messages and data files.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Value of the attribute, or null when the element or the attribute is missing.
        /// </summary>
        public static string GetAttributeValue(XElement element, string name)
        {
            return GetAttributeValue(element, name, (string)null);
        }

        /// <summary>
        /// Value of the attribute, or the default when the element or the attribute is missing.
        /// </summary>
        public static string GetAttributeValue(XElement element, string name, string defaultValue)
        {
            var attribute = element == null ? null : element.Attribute(name);
            return attribute == null ? defaultValue : attribute.Value;
        }

        /// <summary>
        /// The attribute converted to T (invariant culture), or the default when it is missing or
        /// does not convert.
        /// </summary>
        public static T GetAttributeValue<T>(XElement element, string name, T defaultValue)
        {
            var value = GetAttributeValue(element, name, (string)null);
            if (value == null) return defaultValue;
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// The attribute as a member of the enum (names are matched ignoring case), or the default.
        /// </summary>
        public static T GetEnumAttributeValue<T>(XElement element, string name, T defaultValue) where T : struct
        {
            T result;
            return Enum.TryParse(GetAttributeValue(element, name, (string)null), true, out result) ? result : defaultValue;
        }
    }
}
