/*
 * Turns one point of sale's missing business dates into printable text lines, formatted once in
 * the constructor. Dates are written as yyyy-MM-dd and joined by a comma and space, and the first
 * line starts with the POS label. When there are more missing dates than days in the period, only
 * the label is produced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class MissingDates
	{
        public IEnumerable<string> DatesMissingToPrint { get; }
        
        public MissingDates(string id, ReadOnlyCollection<DateTime> missingDates, DateTime initialBusinessDay, DateTime finalBusinessDay)
        {
            DatesMissingToPrint = FormatMissingDates(missingDates, id, initialBusinessDay, finalBusinessDay);
        }

        private IList<string> FormatMissingDates(ReadOnlyCollection<DateTime> missingDates, string id, DateTime initialBusinessDay, DateTime finalBusinessDay)
        {
            // The comma and space are literal characters in this format, so every date but the
            // last carries its own separator.
            const string FORMAT_DATE = "yyyy-MM-dd, ";
            const int MISSING_DATES_LINE_LIMIT = 3;
            IList<string> datesMissingToPrint = new List<string>();
            string missingDatesByPos = string.Format("POS{0}: ", id);
            // The counter starts at 1 and is incremented before the check, so the first line holds
            // two dates and later lines hold three: dates d1..d4 give 'POS7: d1, d2, ' and then
            // 'd3, d4'.
            int column = 1;

            foreach (var missingDate in missingDates)
            {
                column++;
                // Example: a period from the 1st to the 3rd spans 2 days, so 3 missing dates yield
                // just 'POS7'. An empty list never reaches this check and returns no lines.
                if ((finalBusinessDay - initialBusinessDay).TotalDays < missingDates.Count())
                {
                    datesMissingToPrint.Add(string.Format("POS{0}", id));
                    break;
                }

                if (missingDates.Last() != missingDate)
                {
                    missingDatesByPos += missingDate.ToString(FORMAT_DATE);
                }
                else
                {
                    missingDatesByPos += missingDate.ToString("yyyy-MM-dd");
                    datesMissingToPrint.Add(missingDatesByPos);
                    missingDatesByPos = string.Empty;
                }

                if (column >= MISSING_DATES_LINE_LIMIT)
                {
                    datesMissingToPrint.Add(missingDatesByPos);
                    missingDatesByPos = string.Empty;
                    column = 0;
                }
            }

            return datesMissingToPrint;
        }
	}
}
