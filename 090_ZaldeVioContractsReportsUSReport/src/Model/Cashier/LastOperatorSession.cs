/*
 * Reduces the operator session map with OperatorSessionReduce to a single OperatorSession, which
 * is held in Value.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class LastOperatorSession
    {
        /// <summary>
        /// Value has a public setter, so callers may replace the session after construction.
        /// </summary>
        public OperatorSession Value { get; set; }

        public LastOperatorSession(IOperatorSessionMap mapper)
        {
            Value = mapper.Reduce<OperatorSessionReduce>().Value;
        }
    }
}
