/*
 * Holds a fixed pair of eat-in and take-out amounts that are set once in the constructor. Being a
 * class, an unset reference is null rather than a pair of zeros.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class AmountDepositItem
    {
        public decimal EatInAmount { get; }
        public decimal TakeOutAmount { get; }
        public AmountDepositItem(decimal eatInAmount, decimal takeOutAmount)
        {
            EatInAmount = eatInAmount;
            TakeOutAmount = takeOutAmount;
        }
    }
}
