using System.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
    /// <summary>
    /// Printable missing-date lines across all POS terminals.
    /// </summary>
    public class PosMissingDate
    {
        public IEnumerable<string> Values { get; private set; }

        public PosMissingDate(IPosMap mapper)
        {
            var missingDates = new MissingDatesReduce(mapper).Value;

            // TakeWhile stops at the first blank line, so any lines after an empty flush line are
            // dropped.
            Values = missingDates.SelectMany(x => x.DatesMissingToPrint).TakeWhile(x => !string.IsNullOrWhiteSpace(x));
        }
    }
}
