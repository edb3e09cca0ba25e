using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do viewTimes
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class ViewTimesMapper : ElementMapper, IViewTimesMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public ViewTimesMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "ViewTimes" children of each source element.
            return context.GetElements().Elements("ViewTimes");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe ViewTimesMapper
    /// </sumary>
    public static class ViewTimesMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um IViewTimesMap ou Mapper.</returns>
        public static IViewTimesMap ViewTimes(this IViewTimesSource mapper)
        {
            // Entry point from IViewTimesSource.
            return new ViewTimesMapper(mapper);
        }
    }
}
