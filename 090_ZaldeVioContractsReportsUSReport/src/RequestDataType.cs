/*
 * Classifies a response XML element into a request data type: each public static field holds one
 * kind, and the explicit cast from XElement returns the first kind whose IsDataType accepts the
 * element, falling back to UNKNOWN. Most kinds match the requestDataType attribute against their
 * class name; others match on the element's own name, or on an SOS attribute plus a production
 * node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations
{
	public abstract class RequestDataType
	{
		public static readonly RequestDataType CASH = new Cash();
		public static readonly RequestDataType TLD = new Tld();
		public static readonly RequestDataType PRODS = new Prods();
		public static readonly RequestDataType PMIX = new Pmix();
		public static readonly RequestDataType HOURLYSALES = new HourlySales();
		public static readonly RequestDataType OPENORDERS = new OpenOrders();
		public static readonly RequestDataType WAY_GetPosList = new WayGetPosList();
		public static readonly RequestDataType VIEW = new View();
		public static readonly RequestDataType SOS_DT = new SosDT();
		public static readonly RequestDataType SOS_WT = new SosWT();
		public static readonly RequestDataType SOS_FC = new SosFC();
        public static readonly RequestDataType SOS_CBB = new SosCBB();
        public static readonly RequestDataType SOS_MFY = new SosMFY();
		public static readonly RequestDataType TIMEPUNCH = new TimePunch();
        public static readonly RequestDataType KVSVIEW = new AlridexView();

        public static readonly RequestDataType UNKNOWN = new Unknown();

		/// <summary>
		/// Default rule: the requestDataType attribute must equal the nested class name ignoring
		/// case, so "cash" or "PMIX" select Cash or Pmix; a missing attribute is compared as empty
		/// and matches nothing.
		/// </summary>
		public virtual bool IsDataType(XElement element)
		{
			var requestDataType = element.GetAttribute("requestDataType");
			return GetType().Name.Equals(requestDataType ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
		}

		private class Cash : RequestDataType {}

		private class Tld : RequestDataType
		{
			public override bool IsDataType(XElement element)
			{
				// Matches on the element's own name only; its attributes are ignored.
				return element.Name.LocalName.Equals("TLD", StringComparison.InvariantCultureIgnoreCase);
			}
		}

        private class Prods : RequestDataType { }
        private class Pmix : RequestDataType { }
        private class HourlySales : RequestDataType { }
        private class OpenOrders : RequestDataType { }
		private class SosWT : RequestDataType
		{
            public override bool IsDataType(XElement element)
            {
                var dataTypeAttr = element.GetAttribute("requestDataType");
                // The attribute must be "SOS" in any case, while the StoreTotals child's
                // productionNodeId must equal "WT" exactly; the other SOS kinds below differ only
                // in that node value.
                return  "SOS".Equals(dataTypeAttr ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) &&
                        element.Element("StoreTotals").GetAttribute("productionNodeId", string.Empty) == "WT";
            }
		}

        private class SosDT : RequestDataType
        {
            public override bool IsDataType(XElement element)
            {
                var dataTypeAttr = element.GetAttribute("requestDataType");
                return "SOS".Equals(dataTypeAttr ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) &&
                        element.Element("StoreTotals").GetAttribute("productionNodeId", string.Empty) == "DT";
            }
        }

        private class SosFC : RequestDataType
        {
            public override bool IsDataType(XElement element)
            {
                var dataTypeAttr = element.GetAttribute("requestDataType");
                return "SOS".Equals(dataTypeAttr ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) &&
                        element.Element("StoreTotals").GetAttribute("productionNodeId", string.Empty) == "FC";
            }
        }

        private class SosCBB : RequestDataType
        {
            public override bool IsDataType(XElement element)
            {
                var dataTypeAttr = element.GetAttribute("requestDataType");
                return "SOS".Equals(dataTypeAttr ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) &&
                        element.Element("StoreTotals").GetAttribute("productionNodeId", string.Empty) == "CBB";
            }
        }

        /// <summary>
        /// An SOS element whose production node is none of WT, DT, FC, CBB or MFY matches no SOS
        /// kind and, unless another rule accepts it, becomes UNKNOWN.
        /// </summary>
        private class SosMFY : RequestDataType
        {
            public override bool IsDataType(XElement element)
            {
                var dataTypeAttr = element.GetAttribute("requestDataType");
                return "SOS".Equals(dataTypeAttr ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) &&
                        element.Element("StoreTotals").GetAttribute("productionNodeId", string.Empty) == "MFY";
            }
        }

        private class TimePunch : RequestDataType {}

		private class WayGetPosList : RequestDataType
		{
            public override bool IsDataType(XElement element)
            {
                // Any element named DATA, in any case, is taken as a POS list.
                return element.Name.LocalName.Equals("DATA", StringComparison.InvariantCultureIgnoreCase);
            }
		}

		private class View : RequestDataType
		{
			public override bool IsDataType(XElement element)
			{
			    // Accepts an element named VIEW, or else any element whose requestDataType is
			    // "View" by the default rule.
			    return element.Name.LocalName.Equals("VIEW", StringComparison.InvariantCultureIgnoreCase) ||
			           base.IsDataType(element);
			}
		}

        private class AlridexView : RequestDataType
        {
            public override bool IsDataType(XElement element)
            {
                // Accepts an element named KVSVIEW; through the default rule the attribute would
                // have to be "AlridexView", the nested class name, not the field name.
                return element.Name.LocalName.Equals("KVSVIEW", StringComparison.InvariantCultureIgnoreCase) ||
                       base.IsDataType(element);
            }
        }

		private class Unknown : RequestDataType
		{
			public override bool IsDataType(XElement element)
			{
				// Never matches, so it is only reached as the fallback.
				return false;
			}
		}

		/// <summary>
		/// GetFields returns public fields only, so this private list skips itself; the lazy Select
		/// reads field values on each cast, and UNKNOWN sits in it without effect since it rejects
		/// everything.
		/// </summary>
		private static readonly IEnumerable<RequestDataType> _requestDataTypes =
			typeof (RequestDataType).GetFields().Select(x => (RequestDataType) x.GetValue(null));

		public static explicit operator RequestDataType(XElement element)
		{
			// Kinds are tried in the order GetFields returns them and the first match wins; the ??
			// means the cast never yields null.
			return _requestDataTypes.FirstOrDefault(x => x.IsDataType(element)) ?? UNKNOWN;
		}
	}
}
