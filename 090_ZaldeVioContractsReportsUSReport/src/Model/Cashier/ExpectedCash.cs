/*
 * Derives expected cash as the computed cash total plus the initial float, minus cash skims and
 * change rounding, e.g. 500 + 100 - 200 - 0.5 = 399.5.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class ExpectedCash
    {
        public decimal Amount { get; }

        public ExpectedCash(ComputedCash computedCash, InitialFloat initialFloat, CashSkims cashSkims, CashUS cashUS)
            => Amount = computedCash.Total + initialFloat.Amount - cashSkims.Amount - cashUS.ChangeRounding;
    }
}
