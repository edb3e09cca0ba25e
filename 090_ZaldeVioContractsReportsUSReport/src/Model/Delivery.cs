/*
 * Describes pod 3 for report output; it overrides no data fill, so every pod-specific getter
 * returns an empty string and ShowTableTagInformation is always false.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Delivery : PodType
    {
        public override int Pod => 3;

        public override string Name => "DELIVERY";

        public override string DisplayName => "Delivery";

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
