/*
 * Serializable sub-line of a sales item that can nest further sub-items of the same type.
 */
using System;
using System.Collections.Generic;
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel
{
    [Serializable]
    public class UiSalesPanelSubItem
    {
        public string Text { get; set; }

        public string Price { get; set; }

        public Common.Models.Font Font { get; set; }

        public string FontColor { get; set; }

        /// <summary>
        /// Unlike UiSalesPanelItem, this list is not created, so it is null on a new sub-item and
        /// ends the nesting when left unset.
        /// </summary>
        public IEnumerable<UiSalesPanelSubItem> SubItems { get; set; }

        public bool HasSeparator { get; set; }
    }
}
