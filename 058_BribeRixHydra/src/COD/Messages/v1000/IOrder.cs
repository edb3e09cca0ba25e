/*
 * Declares an order's key, totals, status and version numbers together with its lines. Order fills
 * these with one IItem per Item child.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IOrder
    {
        int OrderKey { get; set; }

        decimal TotalAmount { get; set; }

        decimal TotalTax { get; set; }

        OrderStatuses Status { get; set; }

        int Major { get; set; }

        int Minor { get; set; }

        List<IItem> Items { get; set; }
    }
}
