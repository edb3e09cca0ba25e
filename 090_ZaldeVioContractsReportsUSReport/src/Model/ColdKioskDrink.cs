/*
 * Describes pod 7 for report output with no per-order data: its table tag, composed pod
 * information and orb number are all empty strings and ShowTableTagInformation always returns
 * false, so callers get nothing pod-specific.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class ColdKioskDrink : PodType
    {
        public override int Pod => 7;

        public override string Name => "COLDKIOSK_DRINK";

        public override string DisplayName => "ColdKiosk Drink";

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
