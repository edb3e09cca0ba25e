/*
 * Builds a fee record from one XML element: id and description become strings, three amounts
 * become doubles, and each direct TaxChain child is parsed into a TaxChain object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Fee : IFee
    {
        public Fee(XElement feeXml)
        {
            id = (string)feeXml.Attribute("id");
            description = (string)feeXml.Attribute("description");
            // An absent amount reads as 0, so absent and zero look the same. Non-numeric text
            // makes the cast throw.
            value = feeXml.Attribute("value") != null ? (double)feeXml.Attribute("value") : 0;
            value = feeXml.Attribute("value") != null ? (double)feeXml.Attribute("value") : 0;
            valueBeforeDiscount = feeXml.Attribute("valueBeforeDiscount") != null ? (double)feeXml.Attribute("valueBeforeDiscount") : 0;
            valueBeforePromo = feeXml.Attribute("valueBeforePromo") != null ? (double)feeXml.Attribute("valueBeforePromo") : 0;

            // No TaxChain children gives an empty list.
            taxChain = feeXml.Elements("TaxChain").Select(element =>
                new TaxChain(element)).ToList<ITaxChain>();
        }

        public string id { get; set; }
        public string description { get; set; }
        public double value { get; set; }
        public double valueBeforeDiscount { get; set; }
        public double valueBeforePromo { get; set; }
        public List<ITaxChain> taxChain { get; set; }
    }
}
