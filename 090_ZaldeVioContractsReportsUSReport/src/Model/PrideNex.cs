/*
 * Pod kind 22, named "PRIDENEX", carrying no view data, so its table tag, composed pod information
 * and ORB number come back empty and no tag is shown.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class PrideNex : PodType
    {
        public override int Pod => 22;

        public override string Name => "PRIDENEX";

        public override string DisplayName => "PrideNex";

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
