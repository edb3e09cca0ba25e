/*
 * Folds elements into CashFeeDepositGroupTotals by summing tc, netAmount, and the amount
 * attributes of the Fee and Deposit child elements. The seed default(CashFeeDepositGroupTotals) is
 * returned when there are no elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class CashFeeDepositAmountGroupReduce : Reducer<CashFeeDepositGroupTotals>
    {
        public CashFeeDepositAmountGroupReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override CashFeeDepositGroupTotals Reduce(IEnumerable<XElement> elements)
        {
            return
                elements.Aggregate(default(CashFeeDepositGroupTotals),
                    (accumulated, current) =>
                        new CashFeeDepositGroupTotals(accumulated.Quantity + current.GetAttribute("tc", 0),
                            accumulated.NetAmount + current.GetAttribute("netAmount", 0m),
                            accumulated.FeeAmount + (current.Element("Fee")?.GetAttribute<decimal?>("amount") ?? 0m),
                            accumulated.DepositAmount + (current.Element("Deposit")?.GetAttribute<decimal?>("amount") ??
                            0m)));
        }
    }
}
