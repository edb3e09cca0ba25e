/*
 * Helpers that read, or ensure, XML attributes and child elements. The two Try methods return a
 * fallback instead of throwing when the element or the item is missing.
 */
using System;
using ZaldeVio.Framework;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.Np6Integrator.Extensions
{
    public static class XElementExtensionClass
    {
        #region Methods

        public static string TryGetAttributeValue(this XElement xElement, string attributeName,
            string fallbackValue = null)
        {
            // A null xElement short-circuits to fallbackValue before HasAttribute is reached.
            return xElement != null && xElement.HasAttribute(attributeName)
                ? xElement.Attribute(attributeName).Value
                : fallbackValue;
        }

        public static string TryGetElementValue(this XElement xElement, string elementName, string fallbackValue = null)
        {
            // An existing child's Value is returned even when it is empty; the fallback applies
            // only if the child is absent or Element yields null.
            return xElement != null && xElement.HasElement(elementName)
                ? xElement.Element(elementName)?.Value ?? fallbackValue : fallbackValue;
        }

        public static XElement GetOrAddElement(this XElement xElement, string elementName)
        {
            // Element returns the first child with that name, so an existing child is reused and a
            // new one is appended only when none is found.
            if (!xElement.HasElement(elementName))
            {
                xElement.Add(new XElement(elementName));
            }

            return xElement.Element(elementName);
        }

        /// <summary>
        /// Expects a non-null xElement, since Attributes() is called on it directly.
        /// </summary>
        public static string GetAttributeIgnoreCase(this XElement xElement, string attributeName, string defaultValue = null)
        {
            // Compares the full name string, including any namespace, ignoring case; the first
            // matching attribute wins.
            return xElement.Attributes().FirstOrDefault(attribute => string.Equals(attribute.Name.ToString(), attributeName, StringComparison.OrdinalIgnoreCase))?.Value ?? defaultValue;
        }

        #endregion
    }
}
