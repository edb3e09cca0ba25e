/*
 * Marks the report period invalid when the hourly sales root carries an errflag of NODATA. The
 * mapper reduces its elements to their errflag values, and only the first value is checked.
 */
using System.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class NoDateForPeriodValidation : ValidationBase
	{
		public override string Message => "MSG_REPORT_NO_DATE_FOR_PERIOD";

		public NoDateForPeriodValidation(IHourlySalesRootMap mapper)
		{
			var errorFlag = mapper.Reduce<IEnumerable<string>>(elements =>

				elements.Select(c => c.GetAttribute("errflag", string.Empty))).FirstOrDefault();

			// The comparison ignores case. With no elements the flag is null, so the check passes.
			IsValid = !string.Equals(errorFlag, "NODATA", System.StringComparison.InvariantCultureIgnoreCase);
		}
	}
}
