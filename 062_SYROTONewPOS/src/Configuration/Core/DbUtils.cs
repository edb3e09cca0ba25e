using System.Xml.Linq;

namespace SYROTO.NewPOS.Configuration.Core
{
    /// <summary>
    /// Collection of helper methods for working with database files.
    /// </summary>
    public static class DbUtils
    {
        /// <summary>
        /// Retrieves the value of an element
        /// </summary>
        /// <param name="element">The element to analyze</param>
        /// <param name="name">The name of the element as a XML constant value such as 'prompt'</param>
        /// <param name="defaultValue">default value if element was not found or the value was empty</param>
        public static string RetrieveElement(XElement element, string name, string defaultValue)
        {
            // A missing element and an element with an empty value both return defaultValue.
            if (element != null
                && element.Element(name) != null
                && !string.IsNullOrEmpty(element.Element(name).Value))
            {
                // Value joins all descendant text, so nested elements are flattened into one
                // string.
                return element.Element(name).Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Retrieves the value of an attribute
        /// </summary>
        /// <param name="element">The element to analyze</param>
        /// <param name="name">The name of the attribute as a XML constant value such as 'height'</param>
        /// <param name="defaultValue">default value if attribute was not found or the value was empty</param>
        public static string RetrieveAttribute(XElement element, string name, string defaultValue)
        {
            // Same rules as RetrieveElement: a null element, a missing attribute and an empty
            // value all return defaultValue.
            if (element != null
                && element.Attribute(name) != null
                && !string.IsNullOrEmpty(element.Attribute(name).Value))
            {
                return element.Attribute(name).Value;
            }
            return defaultValue;
        }
    }
}
