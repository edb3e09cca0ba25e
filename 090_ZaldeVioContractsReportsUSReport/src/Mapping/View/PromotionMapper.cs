using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do promotion
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class PromotionMapper : ElementMapper, IPromotionMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public PromotionMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "Promotion" children. It is chained after Promotions, so it
            // reaches the Promotion elements inside each Promotions element.
            return context.GetElements().Elements("Promotion");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PromotionMapper
    /// </sumary>
    public static class PromotionMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um IPromotionMap ou Mapper.</returns>
        public static IPromotionMap Promotion(this IPromotionSource mapper)
        {
            // Entry point from IPromotionSource, which PromotionsMapper implements.
            return new PromotionMapper(mapper);
        }
    }
}
