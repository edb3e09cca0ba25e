/*
 * Declares TmpItem, a mutable value type that groups string key, order, code and text fields with
 * integer entry, quantity, unit price, discount and department fields. Each copy of it can be
 * changed without affecting the others.
 */
using System;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls;
using ActionLib.Controls;
namespace ActionLib.Restaurant
{
    public class Struct
    {
        public struct TmpItem
        {
            public String Key;
            public String OrderId;
            public int EntryId;
            public String ItemCode;
            public String ItemText;
            public int Quantity;
            public int UnitPrice;
            public int Discount;
            public int DepartmentIndex;
        }
    }
}
