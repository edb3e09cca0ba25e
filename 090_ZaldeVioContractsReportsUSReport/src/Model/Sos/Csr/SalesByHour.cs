/*
 * Builds combined hourly rows by walking the four channel sequences in lockstep and pairing items
 * by position, not by matching times, so the inputs must list the same hours in the same order.
 * Values is a lazy iterator, so the channel sequences are read again on each enumeration.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Csr
{
    public class SalesByHour
    {
        public IEnumerable<SaleByHourItem> Values { get; }

        public SalesByHour(FrontCounter.SalesByHour frontCounterSales, DriveThruHourly.SalesByHour driveThruSales, Mfy.SalesByHour mfySales, Cbb.SalesByHour cbbSales)
        {
            // The four Values properties are read now, but the pairing in GetSales runs only when
            // Values is enumerated.
            Values = GetSales(frontCounterSales.Values, driveThruSales.Values, mfySales.Values, cbbSales.Values);
        }

        private IEnumerable<SaleByHourItem> GetSales(IEnumerable<FrontCounter.SaleByHourItem> frontCounterValues, IEnumerable<DriveThruHourly.SaleByHourItem> driveThruValues, IEnumerable<Mfy.SaleByHourItem> mfyValues, IEnumerable<Cbb.SaleByHourItem> cbbSales)
        {
            using (var frontCounter = frontCounterValues.GetEnumerator())
            using (var driveThru = driveThruValues.GetEnumerator())
            using (var mfy = mfyValues.GetEnumerator())
            using (var cbb = cbbSales.GetEnumerator())
            {
                // Stops as soon as any sequence runs out, so the result is as long as the shortest
                // input; because && short-circuits, later enumerators are not advanced once an
                // earlier one ends.
                while (frontCounter.MoveNext() && driveThru.MoveNext() && mfy.MoveNext() && cbb.MoveNext())
                {
                    // Takes its time from the front counter row.
                    yield return new SaleByHourItem(
                            frontCounter.Current.Time,
                            frontCounter.Current,
                            driveThru.Current,
                            mfy.Current,
                            cbb.Current
                            );
                }
            }
        }
    }
}
