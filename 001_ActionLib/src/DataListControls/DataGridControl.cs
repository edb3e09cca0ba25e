using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using ActionLib.Restaurant;
using TalvaBex;
using static ActionLib.Restaurant.Struct;

namespace ActionLib.DataListControls
{
    /// <summary>
    /// Grid of order lines for DataGridViewModel: one column per binding name with the header at the
    /// same index, rows optionally grouped by one property (PropertyGroupDescription).
    /// </summary>
    public class DataGridControl : UserControl
    {
        private DataGrid grid;
        private List<string> headerList;
        private List<string> bindingList;

        public string PropertyGroupDescription { get; set; }

        public DataGridControl()
        {
            grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, CanUserAddRows = false };
            Content = grid;
        }

        public void setHeader(List<string> headerList)
        {
            this.headerList = headerList;
        }

        public void setBindingList(List<string> bindingList)
        {
            this.bindingList = bindingList;
        }

        public void setColumn()
        {
            grid.Columns.Clear();
            for (int i = 0; i < headerList.Count; i++)
                grid.Columns.Add(new DataGridTextColumn { Header = headerList[i], Binding = new Binding(bindingList[i]) });
        }

        public void setItemSource(List<TmpItem> items)
        {
            List<OpenOrdersData> rows = new List<OpenOrdersData>();
            foreach (TmpItem item in items)
                rows.Add(new OpenOrdersData(item));
            show(rows);
        }

        /// <summary>
        /// One row per item of each order (the key is the order); an empty slot gives a row of
        /// OpenOrdersData's defaults.
        /// </summary>
        public void setItemSource(Dictionary<string, ItemList> itemDict)
        {
            List<OpenOrdersData> rows = new List<OpenOrdersData>();
            foreach (KeyValuePair<string, ItemList> order in itemDict)
            {
                foreach (Item item in order.Value.items)
                {
                    if (item == null)
                    {
                        rows.Add(new OpenOrdersData { Key = order.Key, OrderId = order.Key });
                        continue;
                    }
                    rows.Add(new OpenOrdersData(new TmpItem
                    {
                        Key = order.Key,
                        OrderId = order.Key,
                        EntryId = item.nEntryId,
                        ItemCode = item.strItemCode,
                        ItemText = item.strItemText,
                        Quantity = item.nQuantity,
                        UnitPrice = item.nUnitPrice,
                        Discount = item.nDiscount,
                        DepartmentIndex = item.nDepartmentIndex
                    }));
                }
            }
            show(rows);
        }

        private void show(List<OpenOrdersData> rows)
        {
            ListCollectionView view = new ListCollectionView(rows);
            if (!string.IsNullOrEmpty(PropertyGroupDescription))
                view.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription(PropertyGroupDescription));
            grid.ItemsSource = view;
        }
    }
}
