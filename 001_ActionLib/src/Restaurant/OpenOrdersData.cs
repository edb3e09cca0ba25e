/*
 * Holds one line of an open restaurant order as a row for a data list, filled from a TmpItem. A
 * shared default instance with placeholder values gives the column layout. Binding column names
 * and translated headers come in the same order, so the n-th header labels the n-th bound
 * property.
 */
using ActionLib.DataListControls;
using static ActionLib.Restaurant.Struct;
using JaltaNex;
using System.Collections.Generic;

namespace ActionLib.Restaurant
{
    public class OpenOrdersData : Data
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static OpenOrdersData _instance;

        public string Key { get; set; }
        public string OrderId { get; set; }
        public int EntryId { get; set; }
        public string ItemCode { get; set; }
        public string ItemText { get; set; }
        public int Quantity { get; set; }
        public int UnitPrice { get; set; }
        public int Discount { get; set; }
        public int DepartmentIndex { get; set; }
        /// <summary>
        /// Copies every field of the TmpItem one to one, with no conversion or checks.
        /// </summary>
        public OpenOrdersData(TmpItem item)
        {
            this.Key = item.Key;
            this.OrderId = item.OrderId;
            this.EntryId = item.EntryId;
            this.ItemCode = item.ItemCode;
            this.ItemText = item.ItemText;
            this.Quantity = item.Quantity;
            this.UnitPrice = item.UnitPrice;
            this.Discount = item.Discount;
            this.DepartmentIndex = item.DepartmentIndex;
        }
        /// <summary>
        /// Marks every field as unset: ids and numbers become -1 and both text fields become empty.
        /// </summary>
        public OpenOrdersData()
        {
            this.Key = "-1";
            this.OrderId = "-1";
            this.EntryId = -1;
            this.ItemCode = "";
            this.ItemText = "";
            this.Quantity = -1;
            this.UnitPrice = -1;
            this.Discount = -1;
            this.DepartmentIndex = -1;
        }

        public static OpenOrdersData Instance {
            get{
                if (_instance == null)
                {
                    _instance = new OpenOrdersData();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Names must match the property names exactly. DepartmentIndex comes before UnitPrice
        /// here, not in declaration order.
        /// </summary>
        public override List<string> getBindingColumnNames()
        {
            return new List<string>() { "OrderId", "EntryId", "ItemCode", "ItemText", "Quantity", "DepartmentIndex", "UnitPrice", "Discount"};
        }

        public override List<string> getHeaderNames()
        {
            // Translates each key on every call, in the same order as getBindingColumnNames.
            return new List<string>() { StringGenerator.translateString("#OrderId"), StringGenerator.translateString("#EntryId"),
            StringGenerator.translateString("#ItemCode"), StringGenerator.translateString("#ItemText"),
            StringGenerator.translateString("#Quantity"), StringGenerator.translateString("#DepartmentIndex"),
            StringGenerator.translateString("#UnitPrice"),StringGenerator.translateString("#Discount")};
        }
    }

}
