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
    /// Filtro por status
    /// </sumary>
    /// <seealso cref="Filter"/>
    /// <seealso cref="IPosMap"/>
    /// <seealso cref="IReadingsSource"/>	
    /// <seealso cref="IOperatorSessionSource"/>
    public sealed class PosByStatusFilter : Filter, IPosMap
    {        	
        /// <summary>
        /// Status whose enum name is compared against the "status" attribute.
        /// </summary>
        private readonly PosStatus _status;

        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="status"></param>
        public PosByStatusFilter(IPosMap mapper, PosStatus status)
            : base(mapper)
        {
            _status = status;
        }

        /// <sumary>
        /// Retorna os elementos do mapeador
        /// </sumary>
        /// <returns></returns>
        public override IEnumerable<XElement> GetElements()
        {
            // A missing "status" is read as an empty string and so never matches. The comparison
            // is against the enum name, ignoring case.
            return _mapper.GetElements().Where(c => c.GetAttribute("status", string.Empty).Equals(_status.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PosByStatusFilter
    /// </sumary>
    public static class PosByStatusFilterExtension
    {
        /// <sumary>
        /// Faz a consulta retornar apenas os elementos com status específico
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <param name="status">status do pos</param>
        /// <returns>Um PosByStatusFilter.</returns>
        public static IPosMap WhereStatusEquals(this IPosMap mapper, PosStatus status)
        {
            // Lazy wrapper. Filters can be chained, and each one narrows the previous result.
            return new PosByStatusFilter(mapper, status);
        }
    }
}
