using System.Collections.Generic;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    /// <summary>
    /// Methods for evaluating availability of the full monitor.
    /// Focuses on known segments of the monitor.
    /// </summary>
    public interface ISegmentedMonitorAvailibility
    {
        /// <summary>
        /// Segment-level counterpart of IMonitorAvailibility, restricted to the segments that are
        /// known.
        /// </summary>
        bool CanCookAllSegmentedProteins(List<Protein> proteins);
        int GetRelativeSegmentedProteinCount(List<Protein> proteins);
        int GetRelativeSegmentedProteinCount(string segmentType);
        /// <summary>
        /// Lets callers check whether a segment exists before asking for its counts.
        /// </summary>
        bool HasSegment(string segmentType);
        bool HasSegments();
    }
}
