/*
 * Turns each item-view element into a GrillItem, reading child elements with typed fallbacks.
 * Unlike the other reducers shown, its constructor passes the mapper to Reduce itself instead of
 * chaining to the base constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.GrillSlip.Reduce
{
    public class GrillItemReduce : Reducer<IEnumerable<GrillItem>>
    {
        public GrillItemReduce(IMapper mapper)
        {
            Reduce(mapper);
        }

        /// <summary>
        /// Arguments bind by position, so this order must match the GrillItem constructor.
        /// isLANRAREL becomes IsChoseYourTaste, and displayNumbersInsteadofModifiers becomes
        /// DisplayNumbersInsteadof. Select is deferred, so each enumeration builds new GrillItem
        /// objects.
        /// </summary>
        protected override IEnumerable<GrillItem> Reduce(IEnumerable<XElement> elements)
        {
            // Missing elements fall back to false, 0 or null. Note the element names "isLANRAREL" and
            // "ForceCompDisplay" differ from the property names.
            return elements.Select(
                c => new GrillItem(
                    c.GetElement("isLANRAREL", false),
                    c.GetElement("level", 0),
                    c.GetElement("LANRARELIngredientGroup", (string) null),
                    c.GetElement("productCode", 0),
                    c.GetElement("productType", 0),                    
                    c.GetElement("dtName", (string)null),
                    c.GetElement("description", (string)null),
                    c.GetElement("longName", (string)null),
                    c.GetElement("quantity", 0),
                    c.GetElement("grilledQuantity", 0),
                    c.GetElement("grillLine", false),
                    c.GetElement("componentMaxQtd", 0),
                    c.GetElement("specialModifiers", 0),
                    c.GetElement("componentDefaultQtd", 0),
                    c.GetElement("ForceCompDisplay", (string) null),
                    c.GetElement("displayNumbersInsteadofModifiers", false)
                    )
                    );
        }
    }
}
