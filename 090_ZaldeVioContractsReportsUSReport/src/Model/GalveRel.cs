/*
 * Describes pod 5 for report output; it carries no per-order state, so the table tag, composed pod
 * information and orb number are always empty strings and table-tag information is never shown.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class GalveRel : PodType
    {
        public override int Pod => 5;

        public override string Name => "GALVEREL";

        public override string DisplayName => "GalveRel";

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
