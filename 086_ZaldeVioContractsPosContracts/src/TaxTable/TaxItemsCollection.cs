/*
 * Builds a list of tax items from the direct TaxType and TaxChain children of an XML element. All
 * tax types are added before all chains, whatever their order in the document. Children whose
 * Parse returns null are skipped without notice, and children with any other name are ignored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.PosContracts.TaxTable
{
    /// <summary>
    /// This class holds an TaxTypes and TaxChains collection
    /// </summary>
	[CollectionDataContract, Serializable, KnownType(typeof(TaxType)), KnownType(typeof(TaxChain))]
    public class TaxItemsCollection : List<TaxItem>
    {
        public static TaxItemsCollection Parse(XElement element)
        {
            TaxItemsCollection items = new TaxItemsCollection();

            // If no child parses, the result is an empty collection rather than null.
            foreach(var taxTypeElement in element.Elements("TaxType"))
            {
                TaxType taxType = TaxType.Parse(taxTypeElement);
                if(taxType != null)
                {
                    items.Add(taxType);                   
                }
            }            

            // This is a second pass over the children, so chains always follow types in the list.
            foreach (var taxChainElement in element.Elements("TaxChain"))
            {
                TaxChain taxChain = TaxChain.Parse(taxChainElement);
                if (taxChain != null)
                {
                    items.Add(taxChain);
                }
            }

            return items;
        }
    }
}
