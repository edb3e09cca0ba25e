/*
 * A named segment and its cells, held as one string; returned by GetLanrarelMonitorSegmentConfig.
 */
namespace ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor
{
    public class SegmentConfig
    {
        public string Name { get; set; }

        public string Cells { get; set; }
    }
}
