/*
 * Serializable sales panel order holding its items.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel
{
    [Serializable]
    public class UiSalesPanelOrder
    {
        /// <summary>
        /// Starts with an empty list so Items is never null on a new order.
        /// </summary>
        public UiSalesPanelOrder()
        {
            Items = new List<UiSalesPanelItem>();
        }

        public IEnumerable<UiSalesPanelItem> Items { get; set; }
    }
}
