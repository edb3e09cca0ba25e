/*
 * Formats one POS id and its missing dates as printable lines of yyyy-MM-dd dates separated by
 * commas, with only the first line prefixed by POS and the id; an empty date list gives no lines.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class MissingDates
    {
        public IEnumerable<string> DatesMissingToPrint { get; }
        
        public MissingDates(string id, ReadOnlyCollection<System.DateTime> missingDates)
        {
            this.DatesMissingToPrint = this.FormatMissingDates(missingDates, id);
        }

        private IList<string> FormatMissingDates(ReadOnlyCollection<System.DateTime> missingDates, string id)
        {
            IList<string> result = new List<string>();
            string text = $"POS{id}: ";
            // Starting at 1 and incrementing before the check makes the first line close after two
            // dates and later lines after three: for id 7, dates a, b, c, d give "POS7: a, b, "
            // then "c, d".
            int position = 1;
            const int PosAux = 3;
            foreach (System.DateTime date in missingDates)
            {
                position++;
                if (missingDates.Last() != date)
                {
                    text += date.ToString("yyyy-MM-dd, ");
                }
                else
                {
                    text += date.ToString("yyyy-MM-dd");
                    result.Add(text);
                    text = string.Empty;
                }

                if (position >= PosAux)
                {
                    result.Add(text);
                    text = string.Empty;
                    position = 0;
                }
            }

            return result;
        }
    }
}
