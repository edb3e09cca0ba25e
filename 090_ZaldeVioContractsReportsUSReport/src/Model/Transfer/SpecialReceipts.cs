/*
 * Reads the amount of the latest SPECIAL_RECEIPTS transfer in within the logged-in operator
 * session, narrowing session, cash details and transfers in before AmountReduce turns the chosen
 * transfer into a decimal.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer
{
    public class SpecialReceipts
    {
        public SpecialReceipts(IOperatorSessionSource mapper)
        {
            // Only the type filter separates this from OtherReceipts and TransferIn.
            Amount = mapper
                .OperatorSession()
                .WhereLoggedIn()
                .CashDetails()
                .TransfersIn()
                .WhereTypeEquals(TransferType.SPECIAL_RECEIPTS)
                .Transfer()
                .WhereLatestTransfer().Reduce<AmountReduce>().Value;
        }

        public decimal Amount { get; }
    }
}
