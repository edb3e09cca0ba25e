/*
 * Computes the tendered cash as the local skim amount plus the local amount, once, at
 * construction.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class CashTendered
    {
        public decimal Amount { get; }
        public CashTendered(LocalAmount localAmount,LocalSkim localSkim)
        {
            Amount = localSkim.Amount + localAmount.Value;
        }
    }
}
