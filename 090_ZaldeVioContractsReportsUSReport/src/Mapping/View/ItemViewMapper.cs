using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do IItemView
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class ItemViewMapper : ElementMapper, IItemViewMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public ItemViewMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "ItemView" children of each source element.
            return context.GetElements().Elements("ItemView");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe ItemViewMapper
    /// </sumary>
    public static class ItemViewMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um ItemViewMapper ou Mapper.</returns>
        public static IItemViewMap ItemView(this IItemViewSource mapper)
        {
            // Entry point from IItemViewSource.
            return new ItemViewMapper(mapper);
        }
    }
}
