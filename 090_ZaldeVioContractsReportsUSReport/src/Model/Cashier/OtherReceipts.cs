/*
 * Counts and totals incoming cash transfers whose type is TransferType.OTHER_RECEIPTS. The chain
 * goes cash details, transfers in, type filter, then CountAmountReduce, whose Quantity and Amount
 * are copied out.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class OtherReceipts {
        public int Quantity {
            get;
        }

        public decimal Amount {
            get;
        }

        /// <summary>
        /// Needs only an ICashDetailsSource, a narrower input than the operator session map that
        /// LocalSkim takes.
        /// </summary>
        public OtherReceipts (ICashDetailsSource mapper) {
            var countAmountReduce = mapper.CashDetails ().TransfersIn ()
                .WhereTypeEquals (TransferType.OTHER_RECEIPTS).Reduce<CountAmountReduce> ().Value;
            Quantity = countAmountReduce.Quantity;
            Amount = countAmountReduce.Amount;
        }
    }
}
