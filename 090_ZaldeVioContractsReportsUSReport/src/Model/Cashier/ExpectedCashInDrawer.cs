/*
 * Derives the expected drawer cash as initial float plus cash tendered minus skims, e.g. 100 + 350
 * - 200 = 250.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class ExpectedCashInDrawer
    {
        public decimal Amount { get; }

        public ExpectedCashInDrawer(InitialFloat initialFloat, CashTendered cashTendered, Skims skims)
          => Amount = initialFloat.Amount + cashTendered.Amount - skims.Amount ;
    }
}
