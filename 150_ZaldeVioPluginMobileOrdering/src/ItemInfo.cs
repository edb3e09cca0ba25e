/*
 * Value type pairing a product code with plain, promotional and grilled quantities.
 */
namespace ZaldeVio.Plugin.MobileOrdering {
  using System;

  internal struct ItemInfo {
    public UInt64 ProductCode { get; set; }
    public Int32  Quantity{ get; set; }
    public Int32 QuantityPromo{ get; set; }
    public Int32 GrilledQuantity{ get; set; }
  }
}
