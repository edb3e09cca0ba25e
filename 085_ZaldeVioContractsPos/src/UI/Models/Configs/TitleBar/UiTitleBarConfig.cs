/*
 * Styles the title bar with a Visible flag, which is false by default, and text settings created
 * with defaults.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.TitleBar
{
    [Serializable]
    public class UiTitleBarConfig
    {
        public UiTitleBarConfig()
        {
            Text = new TextContainerConfig();
        }

        public bool Visible { get; set; }

        public TextContainerConfig Text { get; set; }
    }
}
