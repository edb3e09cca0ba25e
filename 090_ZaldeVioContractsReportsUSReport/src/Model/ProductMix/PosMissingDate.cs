/*
 * Flattens the per-POS line lists from MissingDatesReduce into one sequence of printable strings,
 * keeping POS order and then each POS's own line order.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

    public class PosMissingDate
    {
        public IEnumerable<string> Values { get; private set; }

        public PosMissingDate(IPosMap mapper)
        {
            var missingDates = new MissingDatesReduce(mapper).Value;
            this.Values = missingDates.SelectMany(x => x.DatesMissingToPrint);
        }
    }
}
