/*
 * Exposes the HourSegmentItem values that make up one hour segment.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
	public interface IHourSegment
	{
		IEnumerable<HourSegmentItem> Values { get; }
	}
}
