/*
 * WASTE operation type: quantities are counted as in the base class, but the amount is always
 * zero, so wasted items add units without adding value.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Xml.Linq;

    public sealed class WasteOperationType : OperationType
    {
        public override string Name
        {
            get { return "WASTE"; }
        }

        public override decimal CalculateAmount(XElement productMixElement)
        {
            return decimal.Zero;
        }
    }
}
