/*
 * Adds date and time format strings to the common indicator style. Both start null.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.PanelIndicator
{
    [Serializable]
    public class UiDatetimeIndicatorConfig : UiIndicatorConfig
    {
        public string DateFormat { get; set; }

        public string TimeFormat { get; set; }
    }
}
