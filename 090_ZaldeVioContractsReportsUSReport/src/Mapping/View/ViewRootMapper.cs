using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador da root view.
    /// </sumary>
    /// <seealso cref="IViewRootMap"/>
    /// <seealso cref="ContextMapper"/>	
    /// <seealso cref="IItemViewSource"/> 
    /// <seealso cref="IDepositSource"/>
    /// <seealso cref="ITaxItemSource"/>
    /// <seealso cref="IItemTenderViewSource"/>
    /// <seealso cref="IViewTimesSource"/>
    /// <seealso cref="IReductionSource"/>
    /// <seealso cref="IFiscalInformationSource"/>
    /// <seealso cref="IFeeSource"/>
    /// <seealso cref="IDepositSource"/>
    /// <seealso cref="IPromotionsSource"/>
    /// <seealso cref="IOffersSource"/>
    /// <seealso cref="ICustomInfoSource"/>
    /// <seealso cref="ISavingsSource"/>	
    /// <seealso cref="ICashlessSource"/>
    public class ViewRootMapper : ContextMapper, IViewRootMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public ViewRootMapper(ComposeContext context)
            : base(context)
        {
        }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(ComposeContext context)
        {
            // The VIEW data may arrive either as the "View" element itself or wrapped in a parent
            // element.
            XElement data = context.GetData(RequestDataType.VIEW);
            // When the root is not "View", its direct "View" child is yielded instead. Either way
            // exactly one item is produced.
            yield return data.Name == "View" ? data : data.Element("View");
        }
    }
}
