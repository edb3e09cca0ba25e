/*
 * Holds one platen's layout and protein assignment and works out how many cells are usable, either
 * for the whole platen or for one named segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.TalvoNo.Config
{
	public class PlatenConfig
	{
		public int PlatenKey { get; set; }
		public bool IsEnabled { get; set; }
		public PlatenState State { get; set; }
		public bool IsClamshellCooking { get; set; }
		public string PlatenName { get; set; }
		public int PlatenRows { get; set; }
		public int PlatenColumns { get; set; }
		public string PlatenCellSequence { get; set; }
		public IEnumerable<SegmentConfig> Segments { get; set; }
		public IList<string> ProteinAssignment { get; set; }
		//higher numbers indicate greater output
		public int PlatenPriority { get; set; }

		public int PlatenCellsCount(string proteinSegment = "")
		{
			var totalPlatenCells = PlatenRows*PlatenColumns;
			// The whole-platen count applies when clamshell cooking is on, when there are no
			// segments, or when no segment name is given; PlatenCellSequence must be non-null on
			// this path.
			if (IsClamshellCooking || Segments == null || !Segments.Any() || string.IsNullOrWhiteSpace(proteinSegment))
			{
				var platenCellsCount = PlatenCellSequence.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Length;
				// For a 3x4 platen, "1,2,3," gives 3; an empty sequence, or one with more than 12
				// entries, falls back to rows times columns.
				if (platenCellsCount != 0 && totalPlatenCells >= platenCellsCount)
				{
					return platenCellsCount;
				}
				return totalPlatenCells;
			}

			var protein =
				Segments.FirstOrDefault(
					segment => segment.Name.Equals(proteinSegment, StringComparison.CurrentCultureIgnoreCase));
			// An unknown segment name gives rows times columns; a matched segment with null or
			// empty cells gives 0.
			return protein == null
				? totalPlatenCells
				: (protein.Cells ?? string.Empty).Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries).Length;
		}

		public override string ToString()
		{
			return "Platen Key: {0}".Fmt(PlatenKey);
		}
	}
}
