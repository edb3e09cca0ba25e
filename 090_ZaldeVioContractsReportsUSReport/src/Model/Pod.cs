/*
 * Holds the pod value that RequestPODReduce reduces from a cash mapping, read once in the
 * constructor; Value may be reassigned later.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Pod
    {
        public string Value { get; set; }
        public Pod(ICashRootMap mapper)
        {
            Value = mapper.Reduce<RequestPODReduce>().Value;
        }
    }
}
