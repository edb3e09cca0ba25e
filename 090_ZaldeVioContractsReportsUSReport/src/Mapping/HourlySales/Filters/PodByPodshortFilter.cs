using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales.Filters
{
    /// <sumary>
    /// Filtro por podShort
    /// </sumary>
    /// <seealso cref="Filter"/>
    /// <seealso cref="IPodMap"/>
    /// <seealso cref="IStoreTotalSource"/>
    public sealed class PodByPodshortFilter : Filter, IPodMap
    {        	
        /// <summary>
        /// Enum value whose name is matched against the "podShort" attribute.
        /// </summary>
        private readonly PodShortType _podShortType;

        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="podShortType"></param>
        public PodByPodshortFilter(IPodMap mapper, PodShortType podShortType)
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
            // case. Elements with a missing or whitespace-only attribute are always dropped.
            return _mapper.GetElements().Where(
                                                c => !String.IsNullOrWhiteSpace(c.GetAttribute("podShort", null))
                                                        &&
                                                     c.GetAttribute("podShort", null).Equals(_podShortType.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PodByPodshortFilter
    /// </sumary>
    public static class PodByPodshortFilterExtension
    {
        /// <sumary>
        /// filtra pelo terminal do POD.
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <param name="podShort">Terminal alvo.</param>
        /// <returns>Um PodByPodshortFilter.</returns>
        public static IPodMap WherePodshortEquals(this IPodMap mapper, PodShortType podShort)
        {
            // Wraps rather than filters immediately, so the condition runs each time the chain is
            // enumerated.
            return new PodByPodshortFilter(mapper, podShort);
        }
    }
}
