/*
 * Serializable sales panel line: an integer id, text, a price string, font and colour, state
 * flags, a currency symbol, and nested sub-items.
 */
using System;
using System.Collections.Generic;
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel
{
    [Serializable]
    public class UiSalesPanelItem 
    {
        /// <summary>
        /// Starts SubItems as an empty list, so enumerating a new item's sub-items never meets
        /// null.
        /// </summary>
        public UiSalesPanelItem()
        {
            SubItems = new List<UiSalesPanelSubItem>();
        }

        public int Id { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Held as display text, not a number, so formatting is decided before the value reaches
        /// this model.
        /// </summary>
        public string Price { get; set; }

        public Common.Models.Font Font { get; set; }

        public string FontColor { get; set; }

        public bool IsVoid { get; set; }

        public bool IsSelected { get; set; }

        public bool IsSelectable { get; set; }

        public bool HasSeparator { get; set; }

        /// <summary>
        /// This flag sits on the item itself, apart from the separate UiSalesPanelTenderInfo model.
        /// </summary>
        public bool IsTenderInfo { get; set; }

        public string CurrencySymbol { get; set; }

        public IEnumerable<UiSalesPanelSubItem> SubItems { get; set; }
    }
}
