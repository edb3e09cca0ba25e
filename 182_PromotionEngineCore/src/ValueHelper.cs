/*
 * Extension methods on XElement for namespace-aware, null-tolerant lookups, used by
 * PromotionTemplateDetails.
 */
using System.Xml.Linq;

namespace PromotionEngine.Core
{
    public static class ValueHelper
    {

        /// <summary>
        /// The child name is resolved in the parent's namespace, so one lookup works for namespaced
        /// and plain documents; it returns null when the child is absent.
        /// </summary>
        public static XElement ElementNs(this XElement xElement, string xName)
        {
            XNamespace ns = xElement.Name.Namespace;
            return xElement.Element(ns + xName);
        }

        public static string ElementValue(this XElement xElement, string xName, string defaultValue = null)
        {
            var element = xElement.ElementNs(xName);
            // A missing element returns defaultValue, which is null unless given, while an empty
            // element returns "".
            return element != null ? element.Value : defaultValue;
        }

        public static string AttributeValue(this XElement xElement, string xName, string defaultValue = null)
        {
            // Looked up in no namespace, which is where unprefixed attributes live whatever the
            // element's namespace.
            var element = xElement.Attribute(xName);
            return element != null ? element.Value : defaultValue;
        }

    }
}
