using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do taxItem
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class TaxItemMapper : ElementMapper, ITaxItemMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public TaxItemMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // These queries are lazy. Each Any or foreach below re-reads the source
            // elements.
            var taxChain = context.GetElements().Elements("taxChain").Elements("tax");
            var taxItem = context.GetElements().Elements("taxItem");

            // Without any taxChain/tax entries, the taxItem elements are returned as they are, with
            // no calculationSequence copied.
            if (!taxChain.Any())
            {
                return taxItem;
            }

            // Each tax item takes the sequence of the chain entry with its id, however many items
            // and chain taxes there are. For example, 1 item and 2 chain taxes are copied too.
            if (taxItem.Any())
            {
                foreach (XElement x in taxItem)
                {
                    foreach (XElement t in taxChain)
                    {
                        if (x.GetAttribute("id", null).Equals(t.GetAttribute("id", null)) && t.HasAttribute("calculationSequence"))
                        {
                            // This writes into the source XML itself, so later readers of the same
                            // document also see the copied calculationSequence.
                            x.SetAttributeValue("calculationSequence", t.GetAttribute("calculationSequence", null));
                        }
                    }
                }
            }

            return taxItem;
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe TaxItemMapper
    /// </sumary>
    public static class TaxItemMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um TaxItemMapper.</returns>
        public static ITaxItemMap TaxItem(this ITaxItemSource mapper)
        {
            return new TaxItemMapper(mapper);
        }
    }
}
