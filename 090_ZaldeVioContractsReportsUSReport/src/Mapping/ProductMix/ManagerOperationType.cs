/*
 * Operation type named MANAGER that keeps the base quantity and amount calculations.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    public sealed class ManagerOperationType : OperationType
    {
        public override string Name
        {
            get { return "MANAGER"; }
        }
    }
}
