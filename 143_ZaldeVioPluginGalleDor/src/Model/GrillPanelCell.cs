/*
 * Models one grill panel cell by platen key and index. It has an optional protein and a list of
 * segment names that AddSegment keeps free of duplicates.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class GrillPanelCell
    {
        public GrillPanelCell(int key, int index)
        {
            Segments = new List<string>();
            PlatenKey = key;
            Index = index;
        }

        public Protein Protein { get; set; }
        public List<string> Segments { get; set; }
        public int PlatenKey { get; set; }
        public int Index { get; set; }

        public void AddSegment(string segment)
        {
            // List Contains uses case-sensitive equality, so names that differ only in case are
            // both kept.
            if (Segments.Contains(segment))
                return;

            Segments.Add(segment);
        }
    }
}
