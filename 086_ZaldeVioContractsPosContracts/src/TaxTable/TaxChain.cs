/*
 * Builds one tax chain entry from XML: a status code, a chain id, a rule and a tax type id. Parse
 * fills a new instance field by field. It returns null as soon as any required part is missing,
 * empty or unreadable, and also when an exception is thrown, so a caller gets either a fully
 * filled object or nothing.
 */
using System;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.TaxTable
{
    /// <summary>
    /// This class holds informations about a tax chain rule
    /// </summary>
    [DataContract, Serializable]
    public class TaxChain : TaxItem
    {
        [DataMember] public TaxChainRule TaxChainRule;
        /// <summary>
        /// Filled from the taxId attribute of the TaxTypeId child element, not from that element's
        /// text.
        /// </summary>
        [DataMember] public int TypeId = 0;

        public static TaxChain Parse(XElement taxChainXml)
        {
            try
            {
                TaxChain taxChain = new TaxChain();

                var statusCodeAttribute = taxChainXml.Attribute("statusCode");
                if (statusCodeAttribute == null || string.IsNullOrEmpty(statusCodeAttribute.Value)) return null;
                // Case is ignored when matching the name. An unknown name makes Enum.Parse throw,
                // and the catch below turns that into null.
                object statusCode = Enum.Parse(typeof(ProductDbStatusCode), statusCodeAttribute.Value, true);
                if (statusCode == null) return null;
                taxChain.StatusCode = (ProductDbStatusCode)statusCode;
                
                var taxChainIdElement = taxChainXml.Element("TaxChainId");
                if (taxChainIdElement == null || string.IsNullOrEmpty(taxChainIdElement.Value)) return null;
                int id = 0;
                // The chain id must be a whole number. For example, "12" gives Id 12, while "12.5"
                // or "abc" rejects the whole entry.
                if (int.TryParse(taxChainIdElement.Value, out id) == false) return null;
                taxChain.Id = id;

                var applyRuleElement = taxChainXml.Element("Rule");
                if (applyRuleElement == null || string.IsNullOrEmpty(applyRuleElement.Value)) return null;
                object applyRule = Enum.Parse(typeof(TaxChainRule), applyRuleElement.Value, true);
                if (applyRule == null) return null;
                taxChain.TaxChainRule = (TaxChainRule)applyRule;

                var taxTypeElement = taxChainXml.Element("TaxTypeId");
                if (taxTypeElement == null) return null;
                // The TaxTypeId element must exist even though only its attribute is read. A
                // missing attribute or an empty attribute value rejects the entry.
                var typeIdAttribute = taxTypeElement.Attribute("taxId");
                if (typeIdAttribute == null || string.IsNullOrEmpty(typeIdAttribute.Value)) return null;
                int taxTypeId = 0;
                if (int.TryParse(typeIdAttribute.Value, out taxTypeId) == false) return null;
                taxChain.TypeId = taxTypeId;
                
                return taxChain;
            }
            catch (Exception)
            {
                // Every failure, including a bad enum name, ends here as null instead of
                // propagating to the caller.
                return null;
            }
        }
    }
}
