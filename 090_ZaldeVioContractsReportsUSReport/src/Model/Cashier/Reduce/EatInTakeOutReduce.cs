using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    /// <summary>
    /// Eat-in or take-out totals with duplicates removed from the count.
    /// </summary>
    public class EatInTakeOutReduce : Reducer<EatInTakeOut>
    {
        public EatInTakeOutReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override EatInTakeOut Reduce(IEnumerable<XElement> elements)
        {
            // Net and tax are summed over all elements, so a negative amount carries through.
            // With inputs -5 then 3, the result is -2; the order of elements
            // therefore does not matter.
            var result =
                elements.Select(c => new EatInTakeOut(c.GetAttribute("tc", 0) - c.GetAttribute("duplicatedTC", 0),
                    c.GetAttribute("netAmount", 0m), c.GetAttribute("taxAmount", 0m))).Aggregate(
                    default(EatInTakeOut), (accumulated, current) =>
                        new EatInTakeOut(accumulated.Quantity + current.Quantity,
                            accumulated.NetAmount + current.NetAmount,
                            accumulated.TaxAmount + current.TaxAmount));

            return new EatInTakeOut(result.Quantity, result.NetAmount, result.TaxAmount);
        }
    }
}
