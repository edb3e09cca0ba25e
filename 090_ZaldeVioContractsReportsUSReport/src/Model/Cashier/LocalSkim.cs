/*
 * Reads the transfers-out part of an operator session's cash details and takes the first
 * transfers-out map. Its transfer entries are reduced through AmountReduce into Amount, which is
 * fixed once at construction.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class LocalSkim {
        public decimal Amount {
            get;
        }

        public LocalSkim (IOperatorSessionMap mapper) {
            Amount = mapper.CashDetails ().TransfersOut ().GetFirst<ITransfersOutMap> ()
                .Transfer ().Reduce<AmountReduce> ().Value;
        }
    }
}
