/*
 * These predicates test XML attributes, comparing case-insensitively with the invariant culture by
 * default, while Merge gathers the child elements of many elements under one new root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Extension.Np6Integrator.Multichannel.Extensions
{
    public static class XElementExtensions
    {
        private const StringComparison DefaultComparison = StringComparison.InvariantCultureIgnoreCase;

        public static bool HasAttributeSetTo(this XElement element, XName attributeName, string value, StringComparison comparison = DefaultComparison)
        {
            var attribute = element.Attribute(attributeName);
            // A missing attribute gives false; only the attribute value is trimmed before
            // comparing.
            return attribute != null && string.Equals(attribute.Value.Trim(), value, comparison);
        }

        public static bool HasAttributeThatContains(this XElement element, XName attributeName, string value, StringComparison comparison = DefaultComparison)
        {
            var attribute = element.Attribute(attributeName);
            // This is a substring match, and a missing attribute gives false.
            return attribute != null && attribute.Value.IndexOf(value, comparison) != -1;
        }

        public static bool HasAttributes(this XElement element, params XName[] attributeNames)
        {
            // True only when every named attribute exists with text that is not whitespace; with
            // no names given, All returns true.
            return attributeNames
                .Select(element.Attribute)
                .All(attribute => attribute != null && !string.IsNullOrWhiteSpace(attribute.Value));
        }

        public static XElement Merge(this IEnumerable<XElement> elements)
        {
            // The new seed element lets Aggregate run on an empty sequence, which then returns an
            // empty Merged element.
            return new[] { new XElement("Merged") }
                .Concat(elements)
                .Aggregate((aggregated, current) =>
                {
                    aggregated.Add(current.Elements());
                    return aggregated;
                });
        }
    }
}
