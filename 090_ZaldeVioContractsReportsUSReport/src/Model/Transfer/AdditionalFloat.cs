/*
 * Reads one decimal amount from the POS mapping by chaining filters: the logged-in operator
 * session, its cash details, incoming transfers of type ADDITIONAL_FLOAT, and the latest such
 * transfer, whose amount AmountReduce returns. The whole chain runs once, in the constructor.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer
{
   public class AdditionalFloat
   {
		public AdditionalFloat (IPosMap mapper)
		{
         Amount = mapper.OperatorSession()
                        .WhereLoggedIn()
                        .CashDetails()
                        .TransfersIn()
                        .WhereTypeEquals(TransferType.ADDITIONAL_FLOAT)
                        .Transfer()
                        .WhereLatestTransfer()
                        .Reduce<AmountReduce>().Value;
		}

        public decimal Amount { get; }
    }
}
