/*
 * Holds one tax line for a receipt, with its amount, its rate text and the calculation sequence
 * used to sort the lines.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Framework.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class TaxItemView
    {
        public decimal Amount { get; }
        public string Rate { get; }
        public int CalculationSequence { get; }

        public TaxItemView(decimal amount, string rate, string calculationSequence)
        {
            Amount = amount;
            Rate = rate;
            if (calculationSequence.IsNullOrWhiteSpace())
            {
                CalculationSequence = 0;
            }
            else
            {
                // Any text that is not blank must be an integer: "abc" throws FormatException, and
                // a value past the int range throws OverflowException.
                CalculationSequence = int.Parse(calculationSequence);
            }
        }
    }
}
