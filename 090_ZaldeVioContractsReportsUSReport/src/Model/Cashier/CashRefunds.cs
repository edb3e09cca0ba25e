/*
 * Derives cash refunds from figures built beforehand: total refunds minus cashless refunds, plus
 * cash-outs and transfer-out refunds. For example, with quantities 10, 3, 2 and 1, the quantity is
 * 10 − 3 + 2 + 1 = 10. The amount follows the same rule.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public sealed class CashRefunds
    {
        public CashRefunds(TotalRefunds totalRefunds, CashlessRefunds cashlessRefunds, CashOut cashOut, TransferOutRefund transferOutRefund)
        {
            Quantity = totalRefunds.Quantity - cashlessRefunds.Quantity + cashOut.Quantity + transferOutRefund.Quantity;
            // Transfers are added here, as their count is added above.
            Amount = totalRefunds.Amount + cashOut.Amount + transferOutRefund.Amount - cashlessRefunds.Amount;
        }

        public int Quantity { get; }
        public decimal Amount { get; }

    }
}
