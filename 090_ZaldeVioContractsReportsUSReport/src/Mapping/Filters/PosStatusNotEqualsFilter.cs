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
    public sealed class PosStatusNotEqualsFilter : Filter, IPosMap
    {        	
        /// <summary>
        /// Status that must not match for an element to be kept.
        /// </summary>
        private readonly PosStatus _status;

        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="status"></param>
        public PosStatusNotEqualsFilter(IPosMap mapper, PosStatus status)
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
            // A missing "status" reads as an empty string, which never equals the enum name.
            // Elements without a status are therefore always kept.
            return _mapper.GetElements().Where(c => !c.GetAttribute("status", string.Empty).Equals(_status.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PosStatusNotEqualsFilter
    /// </sumary>
    public static class PosStatusNotEqualsFilterExtension
    {
        /// <sumary>
        /// Faz a consulta retornar apenas os elementos com status diferente do informado
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <param name="status">status do pos</param>
        /// <returns>Um PosStatusNotEqualsFilter.</returns>
        public static IPosMap WhereStatusNotEquals(this IPosMap mapper, PosStatus status)
        {
            // Inverse of WhereStatusEquals. Chaining both with the same status yields nothing.
            return new PosStatusNotEqualsFilter(mapper, status);
        }
    }
}
