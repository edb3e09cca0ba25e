/*
 * Fluent step from a deposit source to a new DepositMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class DepositSourceExtension
    {
        public static IDepositMap Deposit(this IDepositSource mapper)
        {
            return new DepositMapper(mapper);
        }
    }
}
