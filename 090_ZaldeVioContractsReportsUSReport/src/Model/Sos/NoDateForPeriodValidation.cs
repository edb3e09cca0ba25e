/*
 * Fails when the errflag of the first mapped element equals NODATA, ignoring case, and reports the
 * MSG_REPORT_NO_DATE_FOR_PERIOD message key.
 */
using System;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{
    public class NoDateForPeriodValidation: ValidationBase
    {
        public override string Message
        {
            get
            {
                return "MSG_REPORT_NO_DATE_FOR_PERIOD";
            }
        }

        public NoDateForPeriodValidation(ISosRootMap mapper)
        {
            string errorFlag = mapper.Reduce(elements => elements
                    .Select(c => c.GetAttribute("errflag", string.Empty)))
                .FirstOrDefault();

            // The match is exact apart from case, so a flag of NODATABYDATE does not trip this
            // check; that value is tested by NoDataByDateValidation.
            IsValid = !string.Equals(errorFlag, "NODATA", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
