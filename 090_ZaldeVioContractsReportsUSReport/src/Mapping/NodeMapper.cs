/*
 * Starts a chain from one given element: Map yields it alone, so GetElements is a one-item
 * sequence, or one null item when null is passed.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public abstract class NodeMapper : Mapper<XElement>
    {
        public NodeMapper(XElement context) : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(XElement context)
        {
            yield return context;
        }
    }
}
