/*
 * REFUND type for the Upt set that keeps the base quantity and amount calculations.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    public class UptRefundOperationType : OperationType
    {
        public override string Name
        {
            get { return "REFUND"; }
        }
    }
}
