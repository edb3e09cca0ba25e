using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters
{
    /// <sumary>
    /// Filtro por DayOffSet
    /// </sumary>
    /// <seealso cref="Filter"/>
    /// <seealso cref="ISegmentMap"/>	
    public sealed class SegmentByDayOffsetFilter : Filter, ISegmentMap
    {
    	
        /// <summary>
        /// True selects segments flagged with a day offset, and false selects those without one.
        /// </summary>
        private readonly bool _dayOffset;

        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="dayOffset"></param>
        public SegmentByDayOffsetFilter(ISegmentMap mapper, bool dayOffset)
            : base(mapper)
        {
            _dayOffset = dayOffset;
        }

        /// <sumary>
        /// Retorna os elementos do mapeador
        /// </sumary>
        /// <returns></returns>
        public override IEnumerable<XElement> GetElements()
        {
            // The attribute is read as an int and converted, so any non-zero value counts as true.
            // For example, 1 or 2 both match dayOffset == true.
            return _mapper.GetElements().Where(c => Convert.ToBoolean(c.GetAttribute("dayOffset", 0)).Equals(_dayOffset));
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe SegmentByDayOffsetFilter
    /// </sumary>
    public static class SegmentByDayOffsetFilterExtension
    {
        /// <sumary>
        /// Faz a consulta retornar apenas os elementos com DayOffset especificada
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="dayOffset">DayOffset</param>
        /// <returns>Um SegmentByDayOffsetFilter.</returns>        
        public static ISegmentMap WhereDayOffsetEquals(this ISegmentMap mapper, bool dayOffset)
        {
            // Lazy wrapper, evaluated when the chain is enumerated.
            return new SegmentByDayOffsetFilter(mapper, dayOffset);
        }
    }
}
