using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do CustomInfo.
    /// </sumary>
    /// <seealso cref="ICustomInfoMap"/>
    /// <seealso cref="ElementMapper"/>	
    /// <seealso cref="IInfoSource"/>
    public class CustomInfoMapper : ElementMapper, ICustomInfoMap, IInfoSource
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public CustomInfoMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeador de  CustomInfoMapper
        /// </sumary>
        /// <param name="context">Contexto</param>
        /// <returns>Elementos.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "CustomInfo" children. This mapper is also an IInfoSource,
            // so Info() can be chained after it.
            return context.GetElements().Elements("CustomInfo");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe CustomInfoMapper
    /// </sumary>
    public static class CustomInfoMapperExtension
    {
        /// <sumary>
        /// Adiciona CustomInfo em uma consulta.
        /// </sumary>
        /// <param name="mapper">View root element de view.</param>
        /// <returns>Um CustomInfoMapper.</returns>
        public static ICustomInfoMap CustomInfo(this ICustomInfoSource mapper)
        {
            // Entry point from any ICustomInfoSource.
            return new CustomInfoMapper(mapper);
        }
    }
}
