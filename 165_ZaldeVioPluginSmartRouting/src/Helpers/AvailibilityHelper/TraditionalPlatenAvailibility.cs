/*
 * Decides whether a platen running traditional cooking can take a protein and how many cells a
 * segment has free. Type checks use the configured cooking methods and the base class's protein
 * and segment availability lists. Occupancy is counted from the monitor's full sub-order keys,
 * which are resolved to proteins through the model repository and then filtered to this platen.
 * IsSegmentOccupied and FreeSegmentedCellCount both build on PlacedSegmentedProteins.
 */
using ZaldeVio.Contracts.TalvoNo.Config;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    internal class TraditionalPlatenAvailibility : PlatenAvailibilityBase
    {
        //----------------------------------------------------------------------
        // Construction
        //----------------------------------------------------------------------
        public TraditionalPlatenAvailibility(PlatenConfig platen, IModelRepository modelRepository, Monitor monitor, Config config) : base(platen, modelRepository, monitor, config)
        {
        }


        //----------------------------------------------------------------------
        // Methods
        //----------------------------------------------------------------------
        public override bool CanCookProteinByMethod(Protein protein)
        {
            if (protein.ProteinType.IsNullOrEmpty())
            {
                // A protein with no type skips the cooking-method lookup and is accepted.
                return true;
            }
            else
            {
                // Takes the first configured entry whose protein type matches, ignoring case. If
                // there is no entry or no method value, it falls back to "TRADITIONAL", so a type
                // missing from config is accepted.
                string cookingMethod = Config.CookingMethods.Elements.FirstOrDefault(a => StringHelper.CompareIgnoreCase(protein.ProteinType, a.ProteinType.Value))?.CookingMethod.Value ?? "TRADITIONAL";
                return StringHelper.CompareIgnoreCase(cookingMethod, "TRADITIONAL");
            }
        }

        public override bool CanCookProteinByType(string proteinType)
        {
            if (string.IsNullOrWhiteSpace(proteinType))
            {
                // A blank or whitespace-only type is accepted, like a missing type.
                return true;
            }
            else if (ProteinAvailibilityList.Count == 0)
            {
                // Not protein specific
                return true;
            }
            else
            {
                // Otherwise the type must match one of the listed types, ignoring case.
                return ProteinAvailibilityList.Any(a => StringHelper.CompareIgnoreCase(a.ProteinType, proteinType));
            }
        }

        public override bool CanCookSegmentedProteinByType(Protein protein)
        {
            // In clamshell mode, a typed protein must pass both the segment check and the
            // protein-based type check. Otherwise only its segment is checked.
            if (Monitor.IsClamShellMode && !protein.ProteinType.IsNullOrEmpty())
            {
                return CanCookSegmentedProteinByType(protein.Segment) && CanCookProteinByType(protein);
            }
            else
            {
                return CanCookSegmentedProteinByType(protein.Segment);
            }
        }

        public override bool CanCookSegmentedProteinByType(string segmentType)
        {
            // Case-insensitive match against the segment availability list.
            return SegmentAvailibility.Any(a => StringHelper.CompareIgnoreCase(a.SegmentType, segmentType));
        }

        public override int FreeSegmentedCellCount(string segmentType)
        {
            if (!IsSegmentOccupied(segmentType))
            {
                // Free cells are the segment's cell count minus its placed, unserved proteins. For
                // example, 4 cells with 3 placed gives 1.
                return (Platen.PlatenCellsCount(segmentType) - PlacedSegmentedProteins(segmentType).Count);
            }
            else
            {
                // A full segment reports no free cells.
                return 0;
            }
        }

        public override bool HasSegment(string segmentType)
        {
            return SegmentAvailibility.Any(a => StringHelper.CompareIgnoreCase(a.SegmentType, segmentType));
        }

        public override bool IsOccupied()
        {
            return (PlacedProteins().Count == Platen.PlatenCellsCount(""));
        }

        public override bool IsSegmentOccupied(string segmentType)
        {
            return (PlacedSegmentedProteins(segmentType).Count == Platen.PlatenCellsCount(segmentType));
        }

        public override List<Protein> PlacedSegmentedProteins(string segmentType)
        {
            var monitorProteinKeys = Monitor.FullSubOrderKeys;
            // Each key is resolved to a protein, which is kept only if it sits on this platen, is
            // not yet served and is in the requested segment. A served protein therefore no longer
            // counts as taking a cell.
            return (monitorProteinKeys.Select(a => ModelRepository.GetProtein(a)).Where(a => a.PlatenKey == Platen.PlatenKey && !a.Served && StringHelper.CompareIgnoreCase(segmentType, a.Segment))).ToList();
        }
    }
}
