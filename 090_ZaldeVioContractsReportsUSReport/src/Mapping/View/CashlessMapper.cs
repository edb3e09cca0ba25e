using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do Cashless
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class CashlessMapper : ElementMapper, ICashlessMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public CashlessMapper(ICashlessSource context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "Cashless" children of each source element. Deeper
            // descendants are not reached.
            return context.GetElements().Elements("Cashless");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe CashlessMapper
    /// </sumary>
    public static class CashlessMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um CashlessMapper ou Mapper.</returns>
        public static ICashlessMap Cashless(this ICashlessSource mapper)
        {
            // Accepts only an ICashlessSource, which limits the parent mappers this can be chained
            // after.
            return new CashlessMapper(mapper);
        }
    }
}
