/*
 * Turns a screen XML element into a screen number and a map from product button number to parsed
 * price. Buttons without a non-blank number and price are dropped. If any parsing step throws, the
 * error is logged and PricesByProductButtonNumber stays null.
 */
using SYROTO.NewPOS.Common;
using SYROTO.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Events
{
  public class ShowPriceEventArgs : KioskEventArgs
  {
    public int ScreenNumber { get; set; }
    public Dictionary<int, decimal> PricesByProductButtonNumber { get; set; }

    public ShowPriceEventArgs(XElement screenElement)
    {
      try
      {
        var valScreenNumber = screenElement.Attribute("number");

        if(valScreenNumber != null)
        {
          // A missing number attribute leaves ScreenNumber at 0.
          ScreenNumber = int.Parse(valScreenNumber.Value);
        }

        // Assumption: button has to have both number and the price available in the message.
        var buttonNumberToPriceList = screenElement.Elements("Button")
          .Select(b => new 
          {
            Number = b.Attribute("number")
            , Price = b.Attribute("price")
          })
          .Where(b => b.Number != null && b.Price != null && ! string.IsNullOrWhiteSpace(b.Number.Value) && ! string.IsNullOrWhiteSpace(b.Price.Value))
          // Check for duplicate button numbers because ToDictionary throws an exception for duplicate keys.
          .GroupBy(i => i.Number.Value)
          .Select(g => g.First())
          .ToList();
        
        // Keys are parsed as integers; when two Button elements have number="4", only the first
        // one's price survives the grouping above.
        PricesByProductButtonNumber = buttonNumberToPriceList
          .ToDictionary(k => int.Parse(k.Number.Value), v => FormatHelper.ParseCurrency(v.Price));
      }
      catch(Exception ex)
      {
        LogHelper.Log.ErrorFormat("Error parsing a show prices message from message: {0}\n\nException: {1}", screenElement.ToString(), ex.ToString(), LogEventID.NPOSExceptions);
      }
    }
  }
}
