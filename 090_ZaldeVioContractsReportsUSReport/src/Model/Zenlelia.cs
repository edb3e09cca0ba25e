/*
 * Pod kind 23, named "ZENLELIA"; it reads nothing from the view, so every text accessor returns an
 * empty string and ShowTableTagInformation returns false.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class Zenlelia : PodType
    {
        public override int Pod => 23;

        public override string Name => "ZENLELIA";

        public override string DisplayName => "Zenlelia";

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
