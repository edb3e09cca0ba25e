/*
 * Reads the opening and closing grand totals from the first POS element and exposes their
 * difference.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.AccumulatedCash
{
    public class Readings : IReadings
    {
        public Readings(IPosMap mapper)
        {
            // First() throws InvalidOperationException when the map has no elements; 0m is passed
            // as each attribute's default.
            var reading = mapper.Reduce(elements => elements
                .Select(c => new
                {
                    CloseReading = c.GetAttribute("finalGT", 0m),
                    OpeningReading = c.GetAttribute("initialGT", 0m)
                }).First());

            Close = reading.CloseReading;
            Opening = reading.OpeningReading;
            // For example, initialGT 1200.50 and finalGT 1350.75 give a Difference of 150.25; a
            // lower close gives a negative value.
            Difference = Close - Opening;
        }

        public decimal Close { get; }

        public decimal Opening { get; }

        public decimal Difference { get; }
    }
}
