/*
 * CREW operation type for the Upt set that contributes neither quantity nor amount. It shares its
 * name with CrewOperationType, so name filters treat the two alike.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Xml.Linq;

    public class UptCrewOperationType : OperationType
    {
        public override string Name
        {
            get { return "CREW"; }
        }

        public override decimal CalculateAmount(XElement productMixElement)
        {
            return decimal.Zero;
        }

        public override int CalculateQuantity(XElement productMixElement)
        {
            return 0;
        }
    }
}
