/*
 * LINQ to XML helpers for reading XML values. The Required readers throw XmlException naming the
 * missing attribute or child and its parent, and by default they also reject empty or whitespace
 * values. The optional readers return a caller-supplied default when the node is missing or blank.
 * Generic variants convert the text with Convert.ChangeType under the invariant culture, so "1.5"
 * reads as 1.5 whatever the thread culture, and text that cannot be converted throws. The other
 * helpers test for nodes, find or create children with optional namespace-insensitive matching,
 * serialize to bytes and move an element into a namespace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZaldeVio.Framework
{
	public static class XElementExtensions
	{
		public static string GetRequiredAttribute(this XElement el, XName name, bool allowEmpty = false)
		{
			XAttribute attribute = el.Attribute(name);
			if (attribute == null)
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required attribute '{0}' on element '{1}'", name, el.Name));
			var result = attribute.Value;
			// With allowEmpty set, an empty or whitespace value is returned as is; without it, a
			// blank value counts as missing.
			if (! allowEmpty && String.IsNullOrWhiteSpace(result))
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required value for attribute '{0}' on element '{1}'", name, el.Name));
			return result;
		}

		public static T GetRequiredAttribute<T>(this XElement el, XName name, bool allowEmpty = false)
		{
			XAttribute attribute = el.Attribute(name);
			if (attribute == null)
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required attribute '{0}' on element '{1}'", name, el.Name));
			string result = attribute.Value;
			if (! allowEmpty && String.IsNullOrWhiteSpace(result))
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required value for attribute '{0}' on element '{1}'", name, el.Name));
			// ChangeType throws on text it cannot convert, such as "abc" as int, and on target
			// types that do not implement IConvertible.
			return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
		}

		public static string GetAttribute(this XElement el, XName name, string defaultValue = null)
		{
			XAttribute attribute = el.Attribute(name);
			// Whitespace-only values count as absent here, so an explicitly blank attribute also
			// yields the default.
			return attribute == null || String.IsNullOrWhiteSpace(attribute.Value)
					   ? defaultValue
					   : attribute.Value;
		}

		public static T GetAttribute<T>(this XElement el, XName name, T defaultValue = default(T))
		{
			XAttribute attribute = el.Attribute(name);
			return attribute == null || String.IsNullOrWhiteSpace(attribute.Value)
					   ? defaultValue
					   : (T)Convert.ChangeType(attribute.Value, typeof(T), CultureInfo.InvariantCulture);
		}

		public static string GetRequiredElement(this XElement el, XName name, bool allowEmpty = false)
		{
			XElement element = el.Element(name);
			if (element == null)
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required child element '{0}' on father element '{1}'", name, el.Name));
			// An element's Value is the concatenated text of all its descendants, so a child
			// holding only nested elements that contain text still passes this check.
			var result = element.Value;
			if (! allowEmpty && String.IsNullOrWhiteSpace(result))
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required value for child element '{0}' on father element '{1}'", name, el.Name));
			return result;
		}

		public static T GetRequiredElement<T>(this XElement el, XName name, bool allowEmpty = false)
		{
			XElement element = el.Element(name);
			if (element == null)
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required child element '{0}' on father element '{1}'", name, el.Name));
			string result = element.Value;
			if (! allowEmpty && String.IsNullOrWhiteSpace(result))
				throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Missing required value for child element '{0}' on father element '{1}'", name, el.Name));
			return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
		}

		public static string GetElement(this XElement el, XName name, string defaultValue = null)
		{
			var element = el.Element(name);
			return element == null || String.IsNullOrWhiteSpace(element.Value)
					   ? defaultValue
					   : element.Value;
		}

		public static T GetElement<T>(this XElement el, XName name, T defaultValue = default(T))
		{
			XElement element = el.Element(name);
			return element == null || String.IsNullOrWhiteSpace(element.Value)
					   ? defaultValue
					   : (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
		}

		public static bool HasAttribute(this XElement source, XName name) => source.Attribute(name) != null;

		public static bool HasElement(this XElement source, XName name) => source.Element(name) != null;

		public static XElement GetOrAdd(this XElement element, XName elementName, bool ignoreNamespace = false)
		{
			// The namespace-insensitive lookup takes the first child with the same local name,
			// whatever its namespace. A newly added child still gets the full elementName,
			// namespace included.
			XElement node = ignoreNamespace
								? element.Elements().FirstOrDefault(child => child.Name.LocalName == elementName.LocalName)
								: element.Element(elementName);

			if (node != null) return node;

			node = new XElement(elementName);
			element.Add(node);
			return node;
		}

		public static IEnumerable<XElement> Elements(this XElement element, XName elementName, bool ignoreNamespace)
		{
			return ignoreNamespace
					   ? element.Elements().Where(a => a.Name.LocalName == elementName.LocalName)
					   : element.Elements(elementName);
		}

		public static byte[] ToByteArray(this XElement element)
		{
			using (var memStream = new MemoryStream()) {
				// ToArray copies the whole buffer regardless of the stream position, and the
				// stream is disposed once the copy is taken.
				element.Save(memStream);
				return memStream.ToArray();
			}
		}

		public static XElement SetNamespace(this XElement element, XNamespace @namespace)
		{
			// Only this element is renamed; its children and attributes keep their namespaces, and
			// the same instance is returned for chaining.
			element.Name = @namespace + element.Name.LocalName;
			return element;
		}
	}
}
