/*
 * Pod kind 11, named "LOCAL", which stores nothing from the view: its table tag, pod text and ORB
 * number are empty strings and no table tag is shown.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Local : PodType
    {
        public override int Pod => 11;

        public override string Name => "LOCAL";

        public override string DisplayName => "Local";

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
