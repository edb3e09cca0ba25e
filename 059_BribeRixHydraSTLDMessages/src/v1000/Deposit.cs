/*
 * Builds a deposit record from one XML element: id and description are read as strings, three
 * amounts are read as doubles, and each direct TaxChain child is wrapped in its own TaxChain
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Deposit : IDeposit
    {
        public Deposit(XElement depositXml)
        {
            id = (string)depositXml.Attribute("id");
            description = (string)depositXml.Attribute("description");
            // A missing amount attribute becomes 0. Text that isn't a valid XML double makes the
            // cast throw, and the constructor then fails.
            value = depositXml.Attribute("value") != null ? (double)depositXml.Attribute("value") : 0;
            value = depositXml.Attribute("value") != null ? (double)depositXml.Attribute("value") : 0;
            valueBeforeDiscount = depositXml.Attribute("valueBeforeDiscount") != null ? (double)depositXml.Attribute("valueBeforeDiscount") : 0;
            valueBeforePromo = depositXml.Attribute("valueBeforePromo") != null ? (double)depositXml.Attribute("valueBeforePromo") : 0;

            // With no TaxChain children the list is empty, not null.
            taxChain = depositXml.Elements("TaxChain").Select(element =>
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
