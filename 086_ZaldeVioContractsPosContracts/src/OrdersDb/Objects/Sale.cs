/*
 * A sale record holding a tree of sale items along with its tenders, promotions, discounts,
 * offers, customer and custom data, all serializable by data contract. The constructor fills every
 * collection. The SaleItems setter ignores null, so the item list stays non-null after
 * construction. ToString prints the order key followed by the item tree, indented by each item's
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
  [Serializable]
  [DataContract]
  public class Sale
  {
    #region Variables

    /// <summary>
    /// Backing field for SaleItems, written only through its setter.
    /// </summary>
    private IList<SaleItem> _saleItems;

    #endregion

    #region Public Properties

    [DataMember]
    public PodType PodType { get; set; }

    [DataMember]
    public string OrderKey { get; set; }

    /// <summary>
    /// Nullable, so a sale may have no business day assigned.
    /// </summary>
    [DataMember]
    public int? BusinessDay { get; set; }

    [DataMember]
    public string TenderPos { get; set; }

    [DataMember]
    public decimal TotalAmount { get; set; }

    [DataMember]
    public decimal GrossAmount { get; set; }

    [DataMember]
    public decimal BeforeDiscountTotalAmount { get; set; }

    [DataMember]
    public decimal TaxTotalAmount { get; set; }

    [DataMember]
    public decimal BeforeDiscountTaxTotalAmount { get; set; }

    [DataMember]
    public SaleType Type { get; set; }

    [DataMember]
    public DateTime CreatedAt { get; set; }

    [DataMember]
    public OrderTakerPlatform OrderTakerPlatform { get; set; }

    [DataMember]
    public string DayPart { get; set; }

    [DataMember]
    public TransactionKind TransactionKind { get; set; }

    [DataMember]
    public SaleStatus SaleStatus { get; set; }

    [DataMember]
    public IList<SaleItem> SaleItems
    {
      get => _saleItems;
      // A null assignment is silently dropped and the previous list kept, so clearing the items
      // means assigning an empty list.
      set
      {
        if (value != null)
          _saleItems = value;
      }
    }

    [DataMember]
    public IList<TenderItem> TenderItems { get; set; }

    [DataMember]
    public Offers Offers { get; set; }

    [DataMember]
    public DateTime SaleDate { get; set; }

    [DataMember]
    public Customer Customer { get; set; }

    [DataMember]
    public CustomData CustomData { get; set; }

    [DataMember]
    public IList<Promotion> Promotions { get; set; }

    [DataMember]
    public IList<Discount> Discounts { get; set; }
    #endregion

    #region Constructor
    public Sale()
    {
      // This goes through the setter. The other collections have plain setters and can later be
      // set to null.
      SaleItems = new List<SaleItem>();
      TenderItems = new List<TenderItem>();
      Promotions = new List<Promotion>();
      Discounts = new List<Discount>();
      CustomData = new CustomData();
    }
    #endregion

    #region Public Methods

    public override string ToString()
    {
      // Example: order key K1, a level-0 item of quantity 2 and its level-1 child of quantity 1.
      // The output is "Sale OrderKey:K1", then "2  name", then four spaces and "1  name", each on
      // its own line.
      StringBuilder sb = new StringBuilder("Sale OrderKey:").Append(OrderKey).AppendLine();
      WriteItems(sb, SaleItems);
      return sb.ToString();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Recurses depth-first through Children. Indentation is the item's own Level times four
    /// spaces, not the recursion depth. A negative Level makes Append throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static void WriteItems(StringBuilder sb, IEnumerable<SaleItem> items)
    {
      foreach (SaleItem item in items)
      {
        sb.Append(' ', item.Level*4).Append(item.Quantity).Append("  ").Append(item.LongName).AppendLine();
        WriteItems(sb, item.Children);
      }
    }

    #endregion
  }
}
