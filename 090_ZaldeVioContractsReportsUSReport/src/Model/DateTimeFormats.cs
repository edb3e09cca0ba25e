/*
 * Immutable pair of date and time format strings, both fixed by the constructor and stored
 * unchecked.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class DateTimeFormats
    {
        public string DateFormat { get; }
        public string TimeFormat { get; }

        public DateTimeFormats(string dateFormat, string timeFormat)
        {
            DateFormat = dateFormat;
            TimeFormat = timeFormat;
        }
    }
}
