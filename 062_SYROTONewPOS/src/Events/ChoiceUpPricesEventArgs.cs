/*
 * Parses an up-price response: request id, sell sequence and one UpPrice per Product child
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.NewPOS.Common;

namespace SYROTO.NewPOS.Events
{
    public class ChoiceUpPricesEventArgs
    {
        public ChoiceUpPricesEventArgs(XElement upPrices)
        {
            // The sellSequence and idRequest attributes must exist; reading Value on a missing
            // attribute throws.
            this.SellSequence = upPrices.Attribute("sellSequence").Value;
            this.UpPrices = upPrices.Elements("Product").Select(e => new UpPrice(e)).ToList(); ;
            this.IdRequest = upPrices.Attribute("idRequest").Value;
        }

        public string IdRequest { get; set; }
        public string SellSequence { get; set; }
        public List<UpPrice> UpPrices { get; set; }
    }

    public class UpPrice
    {
        public UpPrice(XElement upPrice)
        {
            this.ProductCode = upPrice.Attribute("code").Value;
            decimal value = 0m;
            // Parsed with any number style and a dot separator, so "1.50" gives 1.50m; a value
            // that cannot be parsed leaves 0.
            decimal.TryParse(upPrice.Attribute("value").Value, System.Globalization.NumberStyles.Any, FormatHelper.NFI_DEFAULT, out value);
            this.Value = value;
        }

        public string ProductCode { get; set; }
        public decimal Value { get; set; }
    }
}
