/*
 * Pod kind 9, named "HOT"; with no per-order data, every table tag, composed pod text and ORB
 * number it returns is empty and ShowTableTagInformation is false.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Hot : PodType
    {
        public override int Pod => 9;

        public override string Name => "HOT";

        public override string DisplayName => "Hot";

        public override string GetTableTagId()
        {
            return string.Empty;
        }

        public override bool ShowTableTagInformation()
        {
            return false;
        }

        public override string GetComposedPodInformation()
        {
            return string.Empty;
        }

        public override string GetOrbNumber()
        {
            return string.Empty;
        }
    }
}
