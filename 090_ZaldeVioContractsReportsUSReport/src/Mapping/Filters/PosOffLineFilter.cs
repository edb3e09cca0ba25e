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
    /// Filtro por PosOffLineFilter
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
    public sealed class PosOffLineFilter : Filter, ICashPosMap, IProductMixPosMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        public PosOffLineFilter(IPosMap mapper)
            : base(mapper)
        {
        }

        /// <sumary>
        /// Retorna os elementos do mapeador
        /// </sumary>
        /// <returns></returns>
        public override IEnumerable<XElement> GetElements()
        {
            // A missing or empty "businessDate" counts as offline. Whitespace-only dates are
            // treated as logged, because IsNullOrEmpty is used here, not IsNullOrWhiteSpace.
            return _mapper.GetElements().Where(
                                                c => String.IsNullOrEmpty(c.GetAttribute("businessDate", null))); // POS offline não tem data do negócio
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe PosOffLineFilter
    /// </sumary>
    public static class StatusPosOffLineFilterExtension
    {
        /// <sumary>
        /// Retorna POS Offlines
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um PosOffLineFilter.</returns>
        public static ICashPosMap WherePosOffLine(this ICashPosMap mapper)
        {
            // Cash-side entry point. It returns ICashPosMap so cash extensions can follow.
            return new PosOffLineFilter(mapper);
        }

        /// <sumary>
        /// Retorna POS Offlines
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um PosOffLineFilter.</returns>
        public static IProductMixPosMap WherePosOffLine(this IProductMixPosMap mapper)
        {
            // Product-mix entry point. It returns IProductMixPosMap so product-mix extensions can
            // follow.
            return new PosOffLineFilter(mapper);
        }
    }
}
