/*
 * A named group of cells that remembers the index of the last cell used.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class Segment
    {
        public Segment()
        {
            LastUsedCellIndex = 0;
            Cells = new List<int>();
        }

        public int LastUsedCellIndex { get; set; }
        public string Name { get; set; }

        public List<int> Cells { get; protected set; }

        public bool IsValid
        {
            // A segment with no cells is invalid.
            get { return Cells.Count > 0; }
        }

        public void SetCells(params int[] cells)
        {
            Cells = cells.ToList();
            // Points at the last cell, so SetCells(4, 5, 6) gives 2; with no cells it becomes -1.
            LastUsedCellIndex = cells.Length - 1;
        }
    }
}
