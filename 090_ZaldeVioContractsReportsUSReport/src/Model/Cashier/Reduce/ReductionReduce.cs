/*
 * Folds a sequence of XML elements into one ReductionItem holding two running Items. One is built
 * from the before-total attributes and the other from the after-total attributes. Each element
 * adds its quantity and amount attributes to the accumulated totals, so every element is counted
 * rather than collapsed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    /// <summary>
    /// Reduce duplicates
    /// </summary>
    public class ReductionReduce : Reducer<ReductionItem>
    {
        public ReductionReduce(IMapper mapper) : base(mapper) { }

        /// <summary>
        /// Reduce elements
        /// </summary>
        /// <param name="elements">Xml Elements</param>
        protected override ReductionItem Reduce(IEnumerable<XElement> elements)
        {
            // Example, with the zero defaults passed to GetAttribute: elements with
            // itemsBeforeTotal 2 and 3 and redsAfterTotal 1 and 0 give BeforeTotal.Quantity 5 and
            // AfterTotal.Quantity 1.
            return elements.Aggregate(default(ReductionItem), 
                                      (accumulated, current) => new ReductionItem(new Item(accumulated.BeforeTotal.Quantity + current.GetAttribute("itemsBeforeTotal", 0),
                                                                                           accumulated.BeforeTotal.Amount + current.GetAttribute("amountBeforeTotal", default(decimal))),
                                                                                  new Item(accumulated.AfterTotal.Quantity + current.GetAttribute("redsAfterTotal", 0),
                                                                                           accumulated.AfterTotal.Amount + current.GetAttribute("redsAmtAfterTotal", default(decimal)))));
        }
    }
}
