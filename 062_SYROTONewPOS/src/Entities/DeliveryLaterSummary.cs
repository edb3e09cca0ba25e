/*
 * Reads a summary from an XML element: two image names and a screen number from its own
 * attributes, plus one entry per direct Item child holding index, product code, name, image name
 * and a flag from the "later" attribute. It mirrors the earlier-delivery summary except for the
 * screen-level attributes and the flag's attribute name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.NewPOS.Common;
using SYROTO.Common;

namespace SYROTO.NewPOS.Entities
{
  public class DeliveryLaterSummary
  {
    public string DeliveryLaterImage { get; set; }
    public string BigDeliveryLaterImage { get; set; }
    public int ScreenNumber { get; set; }
    public List<Item> Items { get; set; }

    public DeliveryLaterSummary(XElement element)
    {
      this.DeliveryLaterImage = element.GetAttributeValue<string>("laterImage", null);
      this.BigDeliveryLaterImage = element.GetAttributeValue<string>("bigImage", null);
      this.ScreenNumber = element.GetAttributeValue<int>("screenNumber", 0);
      // Items keep document order, and with no Item children the list is empty rather than null.
      this.Items = (from p in element.Elements("Item") select new Item(p)).ToList();
    }

    public class Item
    {
      public int Index { get; set; }
      public int ProductCode { get; set; }
      public string ProductName { get; set; }
      public string ImageName { get; set; }
      public bool DeliveryLater { get; set; }

      public Item(XElement element)
      {
        this.Index = element.GetAttributeValue<int>("index", 0);
        this.ProductCode = element.GetAttributeValue<int>("code", 0);       
        // Only the name is passed through FormatHelper.TranslateSymbols; the image name is stored
        // as read.
        this.ProductName = FormatHelper.TranslateSymbols(element.GetAttributeValue<string>("name", null));
        this.ImageName = element.GetAttributeValue<string>("image", null);
        this.DeliveryLater = element.GetAttributeValue<bool>("later", false);
      }
    }

  }
}
