using System.Collections.Generic;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    /// <summary>
    /// Methods for evaluating availability of a single platen.
    /// Focuses on known segments of the platen.
    /// </summary>
    interface ISegmentedPlatenAvailibility
    {
        /// <summary>
        /// Segment-aware counterpart of the type check in IPlatenAvailibility.
        /// </summary>
        bool CanCookSegmentedProteinByType(Protein protein);
        bool CanCookSegmentedProteinByType(string segmentType);
        /// <summary>
        /// Possible protein cooking locations at the platen that are empty
        /// </summary>
        int FreeSegmentedCellCount(string segmentType);
        bool HasSegment(string segmentType);
        bool IsSegmentOccupied(string segmentType);
        /// <summary>
        /// Lists the proteins already placed in the given segment of this platen.
        /// </summary>
        List<Protein> PlacedSegmentedProteins(string segmentType);
    }
}
