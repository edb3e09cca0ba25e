/*
 * Splits service-time elements into time segments for each configured hour. Elements are grouped
 * by the increment slot of their begTime. An hour with no elements is filled with empty slots, so
 * every hour in the increment list still appears.
 */
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Reduce
{
	public class HourSegmentReduce : Reducer<IEnumerable<HourSegmentItem>>
	{
		HourIncrement _hourIncrement;

		public HourSegmentReduce(IMapper mapper)
		{
			_hourIncrement = new HourIncrement();
			Reduce(mapper);
		}

		public HourSegmentReduce(IMapper mapper, HourIncrement hourIncrement)
		{
			_hourIncrement = hourIncrement;
			Reduce(mapper);
		}

		protected override IEnumerable<HourSegmentItem> Reduce(IEnumerable<XElement> elements)
		{
			var segments = new List<HourSegmentItem>();

			foreach (var hourIncrement in _hourIncrement.Values)
			{
				var hour = GetSegmentsByIncrement(elements, hourIncrement);

				// The query is deferred, so Count() evaluates it once and AddRange evaluates it
				// again.
				if (hour.Count() == 0)
				{
					hour = GetSegmentsByIncrement(hourIncrement);
				}

				segments.AddRange(hour);
			}

			return segments;
		}

		private IEnumerable<HourSegmentItem> GetSegmentsByIncrement(IEnumerable<XElement> elements, HourIncrementItem hourIncrement)
		{
			return elements
				.Where(c => c.GetAttribute("begTime", string.Empty).Substring(0, 2) == hourIncrement.Hour.TotalHours.ToString("00"))
				.GroupBy(c =>
				{
					var beginTime = c.GetAttribute("begTime", string.Empty).ParseExactTimeSpan(new[] { "hhmm" });
					// Rounds down to the start of the slot: 0737 with increment 15 gives 457 − 7 =
					// 450 minutes, which is 07:30.
					var increment = (int)beginTime.TotalMinutes - beginTime.Minutes % hourIncrement.Increment;
					return new System.TimeSpan(0, increment, 0);
				})
				.Select(c => new HourSegmentItem(c.Key, c.Select(time => time.GetAttribute("id", 0))));
		}

		private IEnumerable<HourSegmentItem> GetSegmentsByIncrement(HourIncrementItem hourIncrement)
		{
			// Increment 15 gives 4 empty slots at :00, :15, :30 and :45; an increment of zero
			// would divide by zero.
			var startSegment = 60 / hourIncrement.Increment;

			return Enumerable.Range(0, startSegment)
				 .Select(c => new HourSegmentItem(hourIncrement.Hour + System.TimeSpan.FromMinutes(c * hourIncrement.Increment), Enumerable.Empty<int>()));
		}
	}
}
