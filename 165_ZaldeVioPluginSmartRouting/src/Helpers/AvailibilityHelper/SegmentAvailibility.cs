/*
 * Pairs a segment name with a mutable count of its cells; ToString shows "segment:count" for
 * debugging.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    using System.Diagnostics.CodeAnalysis;

    internal class SegmentAvailibility
    {
        public int AvailableCount;

        public SegmentAvailibility(string segmentType)
        {
            SegmentType = segmentType;
        }

        public string SegmentType { get; }

        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return this.SegmentType + ":" + this.AvailableCount;
        }
    }
}
