/*
 * Serializable message indicator: its text plus an alert flag.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.PanelIndicator
{
    [Serializable]
    public class UiMessageIndicator
    {
        public string Text { get; set; }

        public bool IsAlert { get; set; }
    }
}
