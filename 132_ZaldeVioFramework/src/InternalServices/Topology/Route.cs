/*
 * Represents a directed route between two names, read from and written to the from and to
 * attributes of a Route element.
 */
using System;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class Route
    {
        public static readonly XName RouteTypeTag = "Route";
        public static readonly XName FromAttributeName = "from";
        public static readonly XName ToAttributeName = "to";

        [NotNull]
        public string From { get; private set; }

        [NotNull]
        public string To { get; private set; }

        /// <summary>
        /// No validation is done here, so null or blank values pass straight through. Because the
        /// setters are private, From and To are only ever assigned in this constructor.
        /// </summary>
        public Route(string from, string to)
        {
            From = from;
            To = to;
        }

        public static Route FromXml(XElement element)
        {
            return new Route(element.GetRequiredAttribute(FromAttributeName),
                             element.GetRequiredAttribute(ToAttributeName));
        }

        public XElement ToXml()
        {
            return new XElement(RouteTypeTag, FromAttributeName.ToAttribute(From), ToAttributeName.ToAttribute(To));
        }
    }
}
