/*
 * Describes pod 2 for report output; it holds no per-order data, so each pod-specific getter
 * returns an empty string and ShowTableTagInformation is always false.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class WalkThrough : PodType
    {
        public override int Pod => 2;

        public override string Name => "WALK_THROUGH";

        public override string DisplayName => "Walk - Through";

        public override string GetTableTagId ()
        {
            return string.Empty;
        }

        public override bool ShowTableTagInformation ()
        {
            return false;
        }

        public override string GetComposedPodInformation ()
        {
            return string.Empty;
        }

        public override string GetOrbNumber ()
        {
            return string.Empty;
        }
    }
}
