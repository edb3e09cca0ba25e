using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do promotions
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class PromotionsMapper : ElementMapper, IPromotionsMap, IPromotionSource
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public PromotionsMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "Promotions" container elements. Use Promotion() afterwards
            // to reach the individual entries.
            return context.GetElements().Elements("Promotions");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PromotionsMapper
    /// </sumary>
    public static class PromotionsMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um IPromotionsMap ou Mapper.</returns>
        public static IPromotionsMap Promotions(this IPromotionsSource mapper)
        {
            // Entry point from IPromotionsSource.
            return new PromotionsMapper(mapper);
        }
    }
}
