/*
 * Describes pod 8 with the display name Cso; it keeps no per-order state, so each pod-specific
 * getter returns an empty string and table-tag information is never shown.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Cso : PodType
    {
        public override int Pod => 8;

        public override string Name => "CSO";

        public override string DisplayName => "Cso";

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
