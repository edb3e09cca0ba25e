/*
 * One line of a sale. It can hold child items, which form the tree that Sale.ToString prints. It
 * carries the product code, quantities, prices and tax data, promotion and offer links, grill
 * flags and component limits, all exposed by data contract. As with Sale.SaleItems, the Children
 * setter ignores null, and the constructor starts Children and TaxChain as empty lists.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
  [Serializable]
  [DataContract]
  public class SaleItem
  {
    #region Variables

    private IList<SaleItem> _children;

    #endregion

    #region Public Properties

    [DataMember]
    public int ProductCode { get; set; }

    [DataMember]
    public int Quantity { get; set; }

    /// <summary>
    /// Used by Sale.WriteItems for indentation, at four spaces per level. It is not derived from
    /// the tree, so whoever builds the items must keep it consistent with Children.
    /// </summary>
    [DataMember]
    public int Level { get; set; }

    [DataMember]
    public string LongName { get; set; }

    [DataMember]
    public decimal UnitPrice { get; set; }

    [DataMember]
    public decimal TotalPrice { get; set; }

    [DataMember]
    public OffersItem OffersItem { get; set; }

    [DataMember]
    public int QuantityPromo { get; set; }

    [DataMember]
    public decimal NetUnitPrice { get; set; }

    [DataMember]
    public decimal TaxUnitAmount { get; set; }

    /// <summary>
    /// Código do Item na Chave
    /// </summary>
    [DataMember]
    public int ItemCode { get; set; }

    [DataMember]
    public int SolvedChoice { get; set; }

    [DataMember]
    public IList<SaleItem> Children
    {
      get => _children;
      set
      {
        if (value != null)
          _children = value;
      }
    }

    [DataMember]
    public PromotionApplied PromotionApplied { get; set; }

    [DataMember]
    public ProductType ProductType { get; set; }

    [DataMember]
    public bool IsGrillLine { get; set; }

    [DataMember]
    public int GrilledQuantity { get; set; }

    [DataMember]
    public ProductAction Action { get; set; }

    [DataMember]
    public int SpecialModifiers { get; set; }

    #region Components
    /// <summary>
    /// Quantidade mínima a ser usada no componente
    /// </summary>
    [DataMember]
    public int ComponentMinQtd { get; set; }
    /// <summary>
    /// Quantidade máxima a ser usada no componente
    /// </summary>
    [DataMember]
    public int ComponentMaxQtd { get; set; }
    /// <summary>
    /// Quantidade default de componentes
    /// </summary>
    [DataMember]
    public int ComponentDefaultQtd { get; set; }
    #endregion

    /// <summary>
    /// This has a plain setter, so unlike Children it can be replaced with null.
    /// </summary>
    [DataMember]
    public IList<Tax> TaxChain { get; set; }

    #endregion
    #region Constructor
    public SaleItem()
    {
      Children = new List<SaleItem>();
      TaxChain = new List<Tax>();

    }
    #endregion
  }
}
