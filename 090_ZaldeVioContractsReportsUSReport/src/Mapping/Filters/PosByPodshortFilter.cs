using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters
{
    /// <sumary>
    /// Filtro por podShort
    /// </sumary>
    /// <seealso cref="Filter"/>
    /// <seealso cref="ICashPosMap"/>
    /// <seealso cref="IPosMap"/>
    /// <seealso cref="IReadingsSource"/>	
    /// <seealso cref="IOperatorSessionSource"/>
    /// <seealso cref="ICashStatisticsSource"/>
    /// <seealso cref="ICashDetailsSource"/>    
    /// <seealso cref="ICashTotalsSource"/>
    /// <seealso cref="IProductMixPosMap"/>
    /// <seealso cref="IFamilyGroupSource"/>
    public sealed class PosByPodshortFilter : Filter, ICashPosMap, IProductMixPosMap
    {        	
        /// <summary>
        /// Enum value whose name is matched against the "podShort" attribute of each POS element.
        /// </summary>
        private readonly PodShortType _podShortType;

        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="podShortType"></param>
        public PosByPodshortFilter(IPosMap mapper, PodShortType podShortType)
            : base(mapper)
        {
            _podShortType = podShortType;
        }

        /// <sumary>
        /// Retorna os elementos do mapeador
        /// </sumary>
        /// <returns></returns>
        public override IEnumerable<XElement> GetElements()
        {
            // Keeps only elements whose "podShort" is non-blank and equals the enum name, ignoring
            // case. Elements without the attribute never pass, so the result can be empty even
            // when the source is not.
            return _mapper.GetElements().Where(
                                                c => !String.IsNullOrWhiteSpace(c.GetAttribute("podShort", null))
                                                        &&
                                                     c.GetAttribute("podShort", null).Equals(_podShortType.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PosByPodshortFilter
    /// </sumary>
    public static class PosByPodshortFilterExtension
    {
        /// <sumary>
        /// filtra pelo terminal do POD.
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <param name="podShort">Terminal alvo.</param>
        /// <returns>Um PosByPodshortFilter.</returns>
        public static ICashPosMap WherePodshortEquals(this ICashPosMap mapper, PodShortType podShort)
        {
            // Returns the cash-side view of the filter, so cash-specific extensions stay available
            // further down the chain.
            return new PosByPodshortFilter(mapper, podShort);
        }

        /// <sumary>
        /// filtra pelo terminal do POD.
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <param name="podShort">Terminal alvo.</param>
        /// <returns>Um PosByPodshortFilter.</returns>
        public static IProductMixPosMap WherePodshortEquals(this IProductMixPosMap mapper, PodShortType podShort)
        {
            // Same filter exposed as a product-mix map, so product-mix extensions stay available
            // further down the chain.
            return new PosByPodshortFilter(mapper, podShort);
        }
    }
}
