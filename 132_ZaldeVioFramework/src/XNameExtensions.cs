/*
 * Builds an attribute, or returns null when the value is null, which XElement construction skips.
 */
using System.Xml.Linq;

namespace ZaldeVio.Framework
{
	public static class XNameExtensions
	{
		public static XAttribute ToAttribute(this XName name, object value) => value == null ? null : new XAttribute(name, value);
	}
}
