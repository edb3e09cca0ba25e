/*
 * Pod kind 24 with empty tag, pod text and ORB number; PodType.Create picks it only for a view
 * whose pod is 24, while an unmatched pod gets a front counter.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class PodUndefined : PodType
    {
        public override int Pod => 24;

        public override string Name => "POD_UNDEFINED";

        public override string DisplayName => "Pod Undefined";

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
