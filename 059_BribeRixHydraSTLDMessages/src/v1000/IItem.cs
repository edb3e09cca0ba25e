/*
 * Describes one order line as a flat record of codes, grouping strings, counts, and double price
 * and tax figures, plus lists of promos, tax chains and child IItem lines. Because item is a list
 * of the same type, lines can nest to any depth, and walking an order's lines needs recursion or
 * an explicit stack. Every figure is settable on its own, and nothing here derives totals from
 * unit values and quantities.
 */
using System;
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IItem
    {
        int code
        {
            get;
            set;
        }
        String type
        {
            get;
            set;
        }
        String action
        {
            get;
            set;
        }
        String familyGroup
        {
            get;
            set;
        }
        String category
        {
            get;
            set;
        }
        /// <summary>
        /// An int kept apart from the item list, so nothing checks it against a line's real nesting
        /// depth.
        /// </summary>
        int level
        {
            get;
            set;
        }
        int id
        {
            get;
            set;
        }
        int displayOrder
        {
            get;
            set;
        }
        int qty
        {
            get;
            set;
        }
        /// <summary>
        /// qtyVoided, qtyPromo and grillQty are separate int counts beside qty. No rule here
        /// relates them to qty or to each other.
        /// </summary>
        int qtyVoided
        {
            get;
            set;
        }
        int grillQty
        {
            get;
            set;
        }
        int grillModifier
        {
            get;
            set;
        }
        int qtyPromo
        {
            get;
            set;
        }
        bool chgAfterTotal
        {
            get;
            set;
        }
        /// <summary>
        /// bdPrice, bdTax, bpPrice and bpTax are settable doubles, like the unit and total figures,
        /// with no computation linking any of them.
        /// </summary>
        double bdPrice
        {
            get;
            set;
        }
        double bdTax
        {
            get;
            set;
        }
        double bpPrice
        {
            get;
            set;
        }
        double bpTax
        {
            get;
            set;
        }
        double totalPrice
        {
            get;
            set;
        }
        double totalTax
        {
            get;
            set;
        }
        String dayPart
        {
            get;
            set;
        }
        String description
        {
            get;
            set;
        }
        String department
        {
            get;
            set;
        }
        String departmentClass
        {
            get;
            set;
        }
        String departmentSubClass
        {
            get;
            set;
        }
        double unitPrice
        {
            get;
            set;
        }
        double unitTax
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IPromo> promo
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IItem> item
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.ITaxChain> taxChain
        {
            get;
            set;
        }
    }
}
