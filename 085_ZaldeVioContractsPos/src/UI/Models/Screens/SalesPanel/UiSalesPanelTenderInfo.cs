/*
 * Serializable tender line for the sales panel: text, an amount string, font, colour, currency
 * symbol and a separator flag.
 */
using System;
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel
{
    [Serializable]
    public class UiSalesPanelTenderInfo
    {
        public string Text { get; set; }

        /// <summary>
        /// A string like Price on items, so no arithmetic is done on it in this model.
        /// </summary>
        public string Amount { get; set; }

        public Common.Models.Font Font { get; set; }

        public string FontColor { get; set; }

        public string CurrencySymbol { get; set; }
        
        public bool HasSeparator { get; set; }
    }
}
