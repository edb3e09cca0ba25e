/*
 * Pod kind 21, shown as "Chipotle"; it keeps no per-order data, so its table tag, composed pod
 * text and ORB number are always empty and the tag is never shown.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Chipotle : PodType
    {
        public override int Pod => 21;

        public override string Name => "CHIPOTLE";

        public override string DisplayName => "Chipotle";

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
