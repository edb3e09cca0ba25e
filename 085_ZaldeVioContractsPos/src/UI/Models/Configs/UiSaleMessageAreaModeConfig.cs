/*
 * Style for a sale message area mode: a background colour string plus Title and Message
 * text-container configs.
 */
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs
{
    public class UiSaleMessageAreaModeConfig
    {
        /// <summary>
        /// Creates both configs up front, so code can set their values without checking them for
        /// null first.
        /// </summary>
        public UiSaleMessageAreaModeConfig()
        {
            Title = new Common.Models.Config.TextContainerConfig();
            Message = new Common.Models.Config.TextContainerConfig();
        }

        public string BackgroundColor { get; set; }

        public Common.Models.Config.TextContainerConfig Title { get; set; }

        public Common.Models.Config.TextContainerConfig Message { get; set; }
    }
}
