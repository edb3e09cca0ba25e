/*
 * Fails when the errflag attribute of the first mapped element equals NODATABYDATE in any letter
 * case, reporting the MSG_BC_NOREPORTDATE message key.
 */
using System;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{
    public class NoDataByDateValidation: ValidationBase
    {
        public override string Message
        {
            get
            {
                return "MSG_BC_NOREPORTDATE";
            }
        }

        public NoDataByDateValidation(ISosRootMap mapper)
        {
            // With no elements, FirstOrDefault yields null, which never equals the flag, so the
            // check passes.
            string errorFlag = mapper.Reduce(elements => elements
                    .Select(c => c.GetAttribute("errflag", string.Empty)))
                .FirstOrDefault();

            IsValid = !string.Equals(errorFlag, "NODATABYDATE", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
