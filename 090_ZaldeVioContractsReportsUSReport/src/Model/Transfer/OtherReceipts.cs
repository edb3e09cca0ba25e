/*
 * Reads the amount of the latest OTHER_RECEIPTS transfer in within the logged-in operator session,
 * narrowing session, cash details and transfers in before AmountReduce turns the chosen transfer
 * into a decimal.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer
{
    public class OtherReceipts
    {
        public OtherReceipts(IOperatorSessionSource mapper)
        {
            // Shares its path with SpecialReceipts and TransferIn; only the type filter differs.
            Amount = mapper
                .OperatorSession()
                .WhereLoggedIn()
                .CashDetails()
                .TransfersIn()
                .WhereTypeEquals(TransferType.OTHER_RECEIPTS)
                .Transfer()
                .WhereLatestTransfer().Reduce<AmountReduce>().Value;
        }

        public decimal Amount { get; }
    }
}
