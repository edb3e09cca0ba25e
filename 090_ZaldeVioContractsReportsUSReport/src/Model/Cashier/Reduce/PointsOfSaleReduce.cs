/*
 * Maps every element to a PointsOfSaleItem built from its id and its status parsed as PosStatus,
 * giving one item per element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class PointsOfSaleReduce : Reducer<IEnumerable<PointsOfSaleItem>>
    {
        public PointsOfSaleReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override IEnumerable<PointsOfSaleItem> Reduce(IEnumerable<XElement> elements)
        {
            // The Select is lazy, so parsing runs each time the result is enumerated. Enum.Parse
            // throws for an empty or unrecognised status, and its match is case-sensitive.
            return elements
                 .Select(c => new PointsOfSaleItem(c.GetAttribute("id", string.Empty),
                    (PosStatus) Enum.Parse(typeof (PosStatus), c.GetAttribute("status", string.Empty))));
        }
    }
}
