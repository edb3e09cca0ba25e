/*
 * Reads the amount of the latest OTHER_PAYMENT transfer out in the logged-in operator session,
 * narrowing session, cash details and transfers out before AmountReduce turns the chosen transfer
 * into a decimal.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer
{
    public class OtherPayment
    {
        public OtherPayment(IOperatorSessionSource mapper)
        {
            // Differs from TransferOut only in the type filter, OTHER_PAYMENT instead of TRANSFER.
            Amount = mapper
                .OperatorSession()
                .WhereLoggedIn()
                .CashDetails()
                .TransfersOut()
                .WhereTypeEquals(TransferType.OTHER_PAYMENT)
                .Transfer()
                .WhereLatestTransfer().Reduce<AmountReduce>().Value;
        }

        public decimal Amount { get; }
    }
}
