/*
 * Lists the open orders from the fiscal printer together with each order's missing items, and
 * shows them in a data grid. _run refills itemListDict on every call, and _getDisplayable builds
 * the grid from the current contents of that dictionary, so _run has to come first to show fresh
 * data.
 */
using JaltaNex.Action;
using TalvaBex;
using System.Collections.Generic;
using System;
using ActionLib.DataListControls;
using System.Windows.Controls;

namespace ActionLib.Restaurant
{
    class OpenOrders : DisplayableCommand
    {
        /// <summary>
        /// Cleared and refilled each time _run fetches the open orders.
        /// </summary>
        private Dictionary<string, TalvaBex.ItemList> itemListDict =
            new Dictionary<string, ItemList>();

        /// <summary>
        /// Builds a new grid on each call from the column definitions in OpenOrdersData and the
        /// dictionary as it stands.
        /// </summary>
        public override System.Windows.Controls.Control _getDisplayable()
        {
            DataGridViewModel dataGridViewModel = new DataGridViewModel(
                   OpenOrdersData.Instance.getHeaderNames(),
                   OpenOrdersData.Instance.getBindingColumnNames());

            dataGridViewModel.setView(itemListDict);
            return dataGridViewModel.getControl();
        }
        /// <summary>
        /// First it gets the list of open orders. Then gets the list of missing items within each open order.
        /// </summary>
        /// <param name="actionParams"></param>
        /// <returns></returns>
        public override int _run(List<JaltaNex.Action.ParameterInfo> actionParams)
        {
            int ret = 0;
            // When the printer cannot be opened, the dictionary keeps its previous contents and
            // ret holds the code from openPrinTer.
            if (FiscalPrinterManager.Instance.openPrinTer(out ret))
            {
                TalvaBex.OrderList orderList;
                // The result of the order read is overwritten by each later missing-items call, so
                // the method returns the last call's code.
                ret = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetOpenOrders(out orderList);
                itemListDict.Clear();
                if (orderList.orders.Length > 0)
                {
                    for (int index = orderList.orders.Length, j = 0; j < index; j++)
                    {
                        TalvaBex.ItemList itemList;
                        ret = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetMissingItems(orderList.orders[j].nOrderId, out itemList);
                        #region Initialized For Missing Item Control
                        // An order with no missing items still gets an entry with itemCount 1 and
                        // a single default slot.
                        if (itemList.itemCount == 0)
                        {
                            itemList = new TalvaBex.ItemList()
                            {
                                itemCount = 1,
                                items = new TalvaBex.Item[1],
                            };
                        }
                        #endregion Initialized For Missing Item Control
                        // Dictionary.Add throws on a repeated key, so each order's ToString text
                        // has to be unique.
                        itemListDict.Add(orderList.orders[j].ToString(), itemList);
                    }
                }
            }
            return ret;
        }

        public override void fill(List<JaltaNex.Action.ParamaterBase> paramaters)
        {
            // Parameters are not used by this command.
            return;
        }
    }
}
