/*
 * Reads an order element into typed fields and builds one Item per direct Item child. Each Item
 * builds its own product tree, so a single constructor call parses the whole order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class Order : IOrder
    {
        public Order(XElement order)
        {
            this.OrderKey = int.Parse(order.Attribute("orderKey").Value);
            this.Major = int.Parse(order.Attribute("major").Value);
            this.Minor = int.Parse(order.Attribute("minor").Value);
            // The cast keeps any integer, including combinations or codes not named in
            // OrderStatuses, without error.
            this.Status = (OrderStatuses)int.Parse(order.Attribute("status").Value);
            this.TotalAmount = decimal.Parse(order.Attribute("totalAmount").Value, CultureInfo.InvariantCulture);
            this.TotalTax = decimal.Parse(order.Attribute("totalTax").Value, CultureInfo.InvariantCulture);
            // Items follows document order and is empty, not null, when there are no Item
            // children.
            this.Items = order.Elements("Item").Select(item => new Item(item) as IItem).ToList();
        }

        public int OrderKey { get; set; }

        public decimal TotalAmount { get; set; }

        public decimal TotalTax { get; set; }


        public OrderStatuses Status { get; set; }

        public int Major { get; set; }

        public int Minor { get; set; }

        public List<IItem> Items { get; set; }
    }
}
