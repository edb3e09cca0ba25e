/*
 * Computes one decimal from an operator session map. It walks from cash details to tender data,
 * takes the first tender map, filters it with the default TenderType value and reduces the result
 * with LocalAmountReduce.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class LocalAmount {
        public decimal Value {
            get;
        }

        public LocalAmount (IOperatorSessionMap mapper) {
            Value = mapper.CashDetails ().Tender ().GetFirst<ITenderMap> ()
                .WhereIdIn (default (TenderType)).Reduce<LocalAmountReduce> ().Value;
        }
    }
}
