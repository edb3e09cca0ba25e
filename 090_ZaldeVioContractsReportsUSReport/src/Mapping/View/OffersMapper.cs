using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do Offers
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class OffersMapper : ElementMapper, IOffersMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public OffersMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "Offers" children of each source element.
            return context.GetElements().Elements("Offers");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe OffersMapper
    /// </sumary>
    public static class OffersMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um IOffersMap ou Mapper.</returns>
        public static IOffersMap Offers(this IOffersSource mapper)
        {
            // Entry point from IOffersSource.
            return new OffersMapper(mapper);
        }
    }
}
