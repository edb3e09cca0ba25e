using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do itemTenderView
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class ItemTenderViewMapper : ElementMapper, IItemTenderViewMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public ItemTenderViewMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "ItemTenderView" children of each source element.
            return context.GetElements().Elements("ItemTenderView");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe ItemTenderViewMapper
    /// </sumary>
    public static class ItemTenderViewMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um IItemTenderViewMap ou Mapper.</returns>
        public static IItemTenderViewMap ItemTenderView(this IItemTenderViewSource mapper)
        {
            // Entry point from IItemTenderViewSource. Kind filtering is applied afterwards by
            // ItemTenderViewByKindFilter.
            return new ItemTenderViewMapper(mapper);
        }
    }
}
