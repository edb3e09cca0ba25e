/*
 * Serializable order timer: the start time held as a string, plus an integer alert threshold.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.PanelIndicator
{
    [Serializable]
    public class UiOrderTimerIndicator
    {
        public string StartTime { get; set; }

        public int AlertThreshold { get; set; }
    }
}
