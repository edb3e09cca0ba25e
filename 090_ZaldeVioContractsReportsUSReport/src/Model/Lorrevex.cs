/*
 * Describes pod 20, whose display name equals its upper-case name; it keeps no per-order data, so
 * every pod-specific getter returns an empty string and table-tag information is never shown.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Lorrevex : PodType
    {
        public override int Pod => 20;

        public override string Name => "LORREVEX";

        public override string DisplayName => "LORREVEX";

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
