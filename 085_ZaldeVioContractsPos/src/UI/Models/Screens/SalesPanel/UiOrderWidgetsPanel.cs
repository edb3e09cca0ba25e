/*
 * Serializable panel content for an order: a sequence of sales items and a sequence of tender-info
 * lines.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel
{
    [Serializable]
    public class UiOrderWidgetsPanel
    {
        /// <summary>
        /// Only Items starts as an empty list; TenderInfo stays null until assigned, so readers
        /// must handle null there.
        /// </summary>
        public UiOrderWidgetsPanel()
        {
            Items = new List<UiSalesPanelItem>();
        }

        public IEnumerable<UiSalesPanelItem> Items { get; set; }

        public IEnumerable<UiSalesPanelTenderInfo> TenderInfo { get; set; }
    }
}
