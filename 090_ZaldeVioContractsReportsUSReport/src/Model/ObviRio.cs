/*
 * Describes pod 6 for report output with no per-order data: table tag, composed pod information
 * and orb number are empty strings and ShowTableTagInformation always returns false.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class ObviRio : PodType
    {
        public override int Pod => 6;

        public override string Name => "OBVIRIO";

        public override string DisplayName => "ObviRio";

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
