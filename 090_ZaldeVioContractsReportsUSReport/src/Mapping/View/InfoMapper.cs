using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do Information
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class InfoMapper : ElementMapper, IInfoMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public InfoMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "Info" children of each source element. An element without
            // one contributes nothing.
            return context.GetElements().Elements("Info");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe InfoMapper
    /// </sumary>
    public static class InfoMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um InfoMapper ou Mapper.</returns>
        public static IInfoMap Info(this IInfoSource mapper)
        {
            // Chained from IInfoSource. CustomInfoMapper implements that interface, so Info can
            // follow CustomInfo.
            return new InfoMapper(mapper);
        }
    }
}
