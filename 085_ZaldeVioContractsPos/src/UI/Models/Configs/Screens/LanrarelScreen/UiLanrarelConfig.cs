/*
 * Holds the MoreDown and MoreUp image strings for the Lanrarel screen. The class has no
 * constructor, so both start null.
 */
namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.LanrarelScreen
{
    public class UiLanrarelConfig
    {
        public string MoreDownImage { get; set; }
        public string MoreUpImage { get; set; }
    }
}
