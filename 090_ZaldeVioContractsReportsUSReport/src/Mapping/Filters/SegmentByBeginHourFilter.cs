using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters
{
    /// <sumary>
    /// Filtro por hora de inicio
    /// </sumary>
    /// <seealso cref="Filter"/>
    /// <seealso cref="ISegmentMap"/>	
    public sealed class SegmentByBeginHourFilter : Filter, ISegmentMap
    {
    	
        /// <summary>
        /// Accepted begin hours, 0 to 23. An empty array lets no segment through.
        /// </summary>
        private readonly int[] _hours;

        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="hours"></param>
        public SegmentByBeginHourFilter(ISegmentMap mapper, params int[] hours) : base(mapper)
        {
            _hours = hours;
        }

        /// <sumary>
        /// Retorna os elementos do mapeador
        /// </sumary>
        /// <returns></returns>
        public override IEnumerable<XElement> GetElements()
        {
            // Only the hour part of "begTime" counts. For example, "1430" parses with "hhmm" to 14
            // hours 30 minutes and matches hours {14}, because the minutes are ignored.
            return _mapper.GetElements().Where(c => _hours.Contains(c.GetAttribute("begTime", string.Empty).ParseExactTimeSpan("hhmm").Hours));
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe SegmentByBeginHourFilter
    /// </sumary>
    public static class SegmentByBeginHourFilterExtension
    {
        /// <sumary>
        /// Faz a consulta retornar apenas os elementos que o begTime esta contido no int[], o calculo é pelas horas
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <param name="hours">horas do beginTime</param>
        /// <returns>Um SegmentByBeginHourFilter.</returns>
        public static ISegmentMap WhereBeginHourIn(this ISegmentMap mapper, params int[] hours)
        {
            // Each hour passed is accepted on its own, e.g. WhereBeginHourIn(11, 12) keeps
            // segments starting 11:00 to 12:59.
            return new SegmentByBeginHourFilter(mapper, hours);
        }
    }
}
