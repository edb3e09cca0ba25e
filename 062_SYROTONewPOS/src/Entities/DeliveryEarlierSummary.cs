/*
 * Turns an XML element into a list of product entries, one per direct Item child, each holding
 * index, product code, name, image name and a flag from the "earlier" attribute. Only the name
 * goes through FormatHelper.TranslateSymbols before it is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.NewPOS.Common;
using SYROTO.Common;

namespace SYROTO.NewPOS.Entities
{
  public class DeliveryEarlierSummary
  {
    public List<Item> Items { get; set; }

    public DeliveryEarlierSummary(XElement element)
    {
      // Items keep document order, and an element with no Item children gives an empty list rather
      // than null.
      this.Items = (from p in element.Elements("Item") select new Item(p)).ToList();
    }

    public class Item
    {
      public int Index { get; set; }
      public int ProductCode { get; set; }
      public string ProductName { get; set; }
      public string ImageName { get; set; }
      public bool DeliveryEarlier { get; set; }

      public Item(XElement element)
      {
        this.Index = element.GetAttributeValue<int>("index", 0);
        this.ProductCode = element.GetAttributeValue<int>("code", 0);        
        this.ProductName = FormatHelper.TranslateSymbols(element.GetAttributeValue<string>("name", null));
        this.ImageName = element.GetAttributeValue<string>("image", null);
        this.DeliveryEarlier = element.GetAttributeValue<bool>("earlier", false);
      }
    }
  }

}
