/*
 * PROMO operation type: quantities are counted as in the base class, but the amount is always
 * zero, so promotions add units without adding value.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Xml.Linq;

    public sealed class PromotionOperationType : OperationType
    {
        public override string Name
        {
            get { return "PROMO"; }
        }

        public override decimal CalculateAmount(XElement productMixElement)
        {
            return decimal.Zero;
        }
    }
}
