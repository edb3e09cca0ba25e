/*
 * Styles the promotion message area with one text setting, created with defaults.
 */
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.MessageAreas
{
    public class UiPromotionMessageAreaConfig
    {
        public UiPromotionMessageAreaConfig()
        {
            Message = new TextContainerConfig();
        }

        public TextContainerConfig Message { get; set; }
    }
}
