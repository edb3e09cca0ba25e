/*
 * Sets the common style for one panel indicator: font, normal and alert colors, an optional border
 * and a transparency flag. Only Font is created in the constructor, so the colors start null and
 * the flags start false.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.PanelIndicator
{
    [Serializable]
    public class UiIndicatorConfig
    {
        public UiIndicatorConfig()
        {
            Font = new Font();
        }

        public Font Font { get; set; }

        public string FontColor { get; set; }

        public string BackgroundColor { get; set; }

        public string AlertFontColor { get; set; }

        public string AlertBackgroundColor { get; set; }

        public bool ShowBorder { get; set; }

        public string BorderColor { get; set; }

        public bool Transparency { get; set; }
    }
}
