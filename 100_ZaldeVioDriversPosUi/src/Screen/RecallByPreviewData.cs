/*
 * Collects recall-by-preview order cells and tracks a flag requesting that the preview screen be
 * set. AddCell appends a cell, and Set raises the flag. ClearOrders empties only the list, while
 * Reset empties the list and lowers the flag.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Pos.Models.Screens.RecallByPreview;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;

namespace ZaldeVio.Drivers.Pos.Ui.Screen
{
    public class RecallByPreviewData
    {
        /// <summary>
        /// The capacity of 4 only presizes the list, and further cells still grow it.
        /// </summary>
        private readonly IList<RecallByPreviewOrder> _orderList = new List<RecallByPreviewOrder>(4);

        /// <summary>
        /// Returns the live list itself, so changes made by callers show up in this object.
        /// </summary>
        public IList<RecallByPreviewOrder> OrderList
        {
            get { return _orderList; }
        }

        public bool ShouldSetPreviewScreen { get; private set; }

        public void Set()
        {
            ShouldSetPreviewScreen = true;
        }

        public void Reset()
        {
            _orderList.Clear();
            ShouldSetPreviewScreen = false;
        }

        public void AddCell(string orderKey, string header, bool isSelected, string pictureBase64, SalesPanelOrder contents)
        {
            _orderList.Add(new RecallByPreviewOrder
                               {
                                   OrderKey = orderKey,
                                   Header = header,
                                   IsSelected = isSelected,
                                   Picture = pictureBase64,
                                   Contents = contents
                               });            
        }

        public void ClearOrders()
        {
            _orderList.Clear();
        }

    }
}
