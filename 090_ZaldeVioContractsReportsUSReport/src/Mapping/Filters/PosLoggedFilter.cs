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
    /// Filtro por PosLoggedFilter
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
    public sealed class PosLoggedFilter : Filter, ICashPosMap, IProductMixPosMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        public PosLoggedFilter(IPosMap mapper)
            : base(mapper)
        {
        }

        /// <sumary>
        /// Retorna os elementos do mapeador
        /// </sumary>
        /// <returns></returns>
        public override IEnumerable<XElement> GetElements()
        {
            // A non-empty "businessDate" is what marks a POS as logged. This is the exact
            // complement of PosOffLineFilter, so every element passes exactly one of the two.
            return _mapper.GetElements().Where(
                                                c => !String.IsNullOrEmpty(c.GetAttribute("businessDate", null))); // POS logado tem data do negócio
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PosLoggedFilter
    /// </sumary>
    public static class PosLoggedFilterExtension
    {
        /// <sumary>
        /// Retorna POS Logados
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um PosLoggedFilter.</returns>
        public static ICashPosMap WherePosLogged(this ICashPosMap mapper)
        {
            // Cash-side entry point. It returns ICashPosMap so cash extensions can follow.
            return new PosLoggedFilter(mapper);
        }

        /// <sumary>
        /// Retorna POS Logados
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um PosLoggedFilter.</returns>
        public static IProductMixPosMap WherePosLogged(this IProductMixPosMap mapper)
        {
            // Product-mix entry point. It returns IProductMixPosMap so product-mix extensions can
            // follow.
            return new PosLoggedFilter(mapper);
        }
    }
}
