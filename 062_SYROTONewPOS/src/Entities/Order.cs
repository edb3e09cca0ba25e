/*
 * Builds an order snapshot from an Order XML element. The constructor parses key, version numbers
 * and totals, and turns each Item child into an OrderItem. It then collects deal groups from
 * Group, Offers/Offer and Promotions/Promotion children and passes items and groups to
 * DealGroup.DistributeItemsToGroups and UpdateGrillQuantity, then drops items left without
 * products. Tender elements come last: a tender named "groupName|id" that matches a group lowers
 * that group's product prices, while other tenders of kind "1" add to DiscountAmount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using System.Collections.ObjectModel;
using SYROTO.NewPOS.Entities.Orders;

namespace SYROTO.NewPOS.Entities
{
  public sealed class Order
  {
    /// <summary>
    /// Attribute names read by the XML constructor. IsSideSale, ReservedDealsCounter and
    /// DepositTotal are static fields rather than constants, so code can reassign them at run time.
    /// </summary>
    public struct Attributes
    {
      public const string Parent = "parent";
      public const string Code = "code";
      public const string Key = "storedOrderKey";
      public const string Major = "major";
      public const string Minor = "minor";
      public const string TotalAmount = "totalDue";
      public const string TotalTax = "totalTax";
      public const string Name = "name";
      public const string Value = "value";
      public const string TenderKind = "kind";
      public const string TransactionId = "transactionId";
      // Internal extra attributes
      public static string IsSideSale = "isSideSale";
      public static string ReservedDealsCounter = "reservedDealsCounter";
      public const string CustomerNickname = "customerNickname";

      public static string DepositTotal = "depositTotal";
    }

    public struct Elements
    {
      public const string Order = "Order";
      public const string Item = "Item";
      public const string ProductName = "ProductName";
      public const string LongName = "LongName";
      public const string ProductCode = "ProductCode";
      public const string Group = "Group";
      public const string Tender = "Tender";


      public const string Offers = "Offers";
      public const string Offer = "Offer";
      public const string Promotions = "Promotions";
      public const string Promotion = "Promotion";
      public const string ReservedDeals = "ReservedDeals";
    }

    /// <summary>
    /// Leaves Items and Groups null; only the XML constructor creates them.
    /// </summary>
    public Order() { }

    public Order(XElement order)
    {
      // Key, major and minor are required: a missing attribute fails on .Value, and a non-numeric
      // one makes int.Parse throw.
      this.Key = int.Parse(order.Attribute(Attributes.Key).Value);
      this.Major = int.Parse(order.Attribute(Attributes.Major).Value);
      this.Minor = int.Parse(order.Attribute(Attributes.Minor).Value);
      // A '.' decimal separator makes a value such as "12.50" parse as 12.5 whatever the current
      // thread culture is.
      NumberFormatInfo nfi = new NumberFormatInfo() { NumberDecimalSeparator = "." };

      this.TotalAmount = decimal.Parse(order.Attribute(Attributes.TotalAmount).Value, nfi);
      this.TotalTax = decimal.Parse(order.Attribute(Attributes.TotalTax).Value, nfi);

      this.Items = (from item in order.Elements(Elements.Item)
                    select new OrderItem(item)).ToObservable();

      // Groups come from three sources, appended in this order: Group elements first, which alone
      // go through ConsolidateGroups, then Offers/Offer, then Promotions/Promotion.
      this.Groups = new ObservableCollection<SYROTO.NewPOS.Entities.Orders.DealGroup>();
      if (order.Elements(Elements.Group).Any())
      {
        foreach (var group in SYROTO.NewPOS.Entities.Orders.DealGroup.ConsolidateGroups(from grp in order.Elements(Elements.Group)
                               select new SYROTO.NewPOS.Entities.Orders.DealGroup(grp)).ToObservable())
          this.Groups.Add(group);
      }

      if (order.Elements(Elements.Offers).Elements(Elements.Offer).Any())
      {
        foreach (var group in (from grp in order.Elements(Elements.Offers).Elements(Elements.Offer)
                               select new SYROTO.NewPOS.Entities.Orders.DealGroup(grp)).ToObservable())
          this.Groups.Add(group);
      }


      if (order.Elements(Elements.Promotions).Elements(Elements.Promotion).Any())
      {
        foreach (var group in (from grp in order.Elements(Elements.Promotions).Elements(Elements.Promotion)
                               select new SYROTO.NewPOS.Entities.Orders.DealGroup(grp)).ToObservable())
          this.Groups.Add(group);
      }

      // Both calls run only after all three group sources are gathered, and the removal of items
      // without products comes after them, so those items are still in Items during these calls.
      SYROTO.NewPOS.Entities.Orders.DealGroup.DistributeItemsToGroups(this.Items, this.Groups);
      SYROTO.NewPOS.Entities.Orders.DealGroup.UpdateGrillQuantity(this.Groups, order);

      // Items sin productos, se eliman
      foreach (var oi in (from oi in this.Items where !oi.Products.Any() select oi).ToList())
        this.Items.Remove(oi);

      this.DiscountVisible = false;
      this.DiscountAmount = 0;
      foreach (var tender in order.Elements(Elements.Tender))
      {
        string groupNameExtended = tender.Attribute(Attributes.Name).Value;
        string groupKind = tender.Attribute("kind").Value;
        // The name is split on '|'. Exactly two parts are read as a group name and an integer id.
        // When no group matches both, the tender is ignored. Names with any other number of parts
        // add to DiscountAmount, but only when kind is "1".
        string[] groupProperties = groupNameExtended.Split(new[] { '|' });
        decimal value = 0;
        decimal discountForItem = 0;
        if (groupProperties != null && groupProperties.Length == 2)
        {
          var g = this.Groups.FirstOrDefault(group => group.Name == groupProperties[0] && group.Id == int.Parse(groupProperties[1]));
          if (g != null)
          {
            decimal.TryParse(tender.Attribute(Attributes.Value).Value, System.Globalization.NumberStyles.Any, nfi, out value);
            // Worked example: a value of 10 over 3 member indexes gives a share of
            // 3.3333333333333333333333333333. Each priced product loses that share. The first one
            // also loses the remainder, 0.0000000000000000000000000001, so the rounding gap ends
            // up on a single product.
            discountForItem = value / g.MemberIndexes.Count;
            bool flagPrimero = true;
            foreach (OrderItem item in g.OrderItems)
              foreach (OrderItemProduct orderItem in item.Products) //Discount distribution inside the group that has multiple quantity with the diferent amount
              {
                decimal discount = orderItem.TotalPrice;
                // Products priced at zero or less take no share, so the total removed can fall
                // short of value when fewer products are priced than there are member indexes.
                if (discount > 0)
                {
                  discount -= discountForItem;

                  if (flagPrimero)
                  {
                    if (value > discountForItem * g.MemberIndexes.Count)
                      discount -= (value - discountForItem * g.MemberIndexes.Count);

                    flagPrimero = false;
                  }

                  orderItem.TotalPrice = discount;                  
                }
              }
          }
        }
        else if (groupKind.Equals("1"))
          DiscountAmount += decimal.Parse(tender.Attribute(Attributes.Value).Value, nfi);

      }
      // DiscountVisible follows only the kind-"1" tender sum; discounts spread into group prices
      // do not set it.
      if (DiscountAmount > 0)
        DiscountVisible = true;

      // A selected group takes precedence: if any group is selected, every item's selection read
      // from the XML is cleared.
      if (Groups.Any(g => g.Selected))
        foreach (OrderItem item in Items)
          item.Selected = false;

      // transactionId, customerNickname and depositTotal are also required attributes.
      this.TransactionId = order.Attribute(Attributes.TransactionId).Value;

      // Any present value other than exactly "false", such as "true" or "1", counts as a side
      // sale; a missing attribute gives false.
      this.IsSideSale = order.Attribute(Attributes.IsSideSale) != null && order.Attribute(Attributes.IsSideSale).Value != null && order.Attribute(Attributes.IsSideSale).Value != "false";
      // The counter is read from the ReservedDeals child element, not from the order itself;
      // without that child the property stays 0.
      if (order.Element(Elements.ReservedDeals) != null)
        this.ReservedDealsCounter = int.Parse(order.Element(Elements.ReservedDeals).Attribute(Attributes.ReservedDealsCounter).Value);

      this.CustomerNickname = order.Attribute(Attributes.CustomerNickname).Value;

      DepositTotal = decimal.Parse(order.Attribute(Attributes.DepositTotal).Value,nfi);
    }

    public int Key { get; internal set; }
    public int Major { get; internal set; }
    public int Minor { get; internal set; }

    public decimal TotalAmount { get; internal set; }
    public decimal TotalTax { get; internal set; }
    public decimal DiscountAmount { get; internal set; }
    public bool DiscountVisible { get; internal set; }
    /// <summary>
    /// TotalDue, SaleDate, Status, TrackStatus, SaleType and BusinessDate are not set by the XML
    /// constructor. TotalAmount is the property filled from the "totalDue" attribute.
    /// </summary>
    public decimal TotalDue { get; set; }

    public ObservableCollection<OrderItem> Items { get; set; }
    public ObservableCollection<SYROTO.NewPOS.Entities.Orders.DealGroup> Groups { get; set; }

    public DateTime SaleDate { get; internal set; }

    public int Status { get; set; }
    public int TrackStatus { get; set; }
    public int SaleType { get; set; }
    public DateTime BusinessDate { get; set; }

    public string TransactionId { get; set; }

    public bool IsSideSale { get; set; }

    public int ReservedDealsCounter { get; set; }

    public string CustomerNickname { get; set; }

    public decimal DepositTotal { get; set; }

  }
}
