/*
 * Reads the amount of the latest TRANSFER entry among the logged-in session's transfers out,
 * narrowing session and cash details first and reducing the chosen transfer with AmountReduce.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer
{
    public class TransferOut
    {
        public TransferOut(IOperatorSessionSource mapper)
        {
            // OtherPayment walks this same path; the TRANSFER filter keeps its OTHER_PAYMENT
            // entries out of this amount.
            Amount = mapper
                .OperatorSession()
                .WhereLoggedIn()
                .CashDetails()
                .TransfersOut()
                .WhereTypeEquals(TransferType.TRANSFER)
                .Transfer()
                .WhereLatestTransfer().Reduce<AmountReduce>().Value;
        }

        public decimal Amount { get; }
    }
}
