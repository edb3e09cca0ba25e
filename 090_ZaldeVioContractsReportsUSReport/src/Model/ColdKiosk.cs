/*
 * Describes pod 4 for report output with no per-order data: each pod-specific getter (table tag,
 * composed pod information, orb number) returns an empty string and table-tag information is never
 * shown.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class ColdKiosk : PodType
    {
        public override int Pod => 4;

        public override string Name => "COLDKIOSK";

        public override string DisplayName => "Cold Kiosk";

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
