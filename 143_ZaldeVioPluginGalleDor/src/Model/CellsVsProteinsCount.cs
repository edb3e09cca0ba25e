/*
 * Holds a pair of counts, cells and proteins, with no behaviour.
 */
namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class CellsVsProteinsCount
    {
        public int CellsCount { get; set; }
        public int ProteinsCount { get; set; }
    }
}
