/*
 * Base for a single platen's availability. The constructor builds two lists from the platen's
 * configuration: one entry per assigned protein type and one per named segment, each with a cell
 * count. The placement queries read live data instead, finding proteins on this platen by looking
 * up each of the monitor's sub-order keys in the model repository and matching the platen key.
 * Subclasses decide how types, methods and segments turn into cooking capacity.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    using System.Collections.Generic;
    using System.Linq;
    using ZaldeVio.Contracts.TalvoNo.Config;
    using ZaldeVio.Plugin.SmartRouting.Model;
    using ZaldeVio.Plugin.SmartRouting.Model.Order;

    internal abstract class PlatenAvailibilityBase : IPlatenAvailibility, ISegmentedPlatenAvailibility
    {
        public readonly PlatenConfig Platen;

        /// <summary>
        /// Each assigned type starts with the platen's full cell count; placed proteins are not
        /// deducted here.
        /// </summary>
        public List<ProteinAvailibility> ProteinAvailibilityList = new List<ProteinAvailibility>();

        /// <summary>
        /// One entry per named segment; left empty for a platen without named segments, which
        /// MonitorAvailibilityBase uses to find segment-less platens.
        /// </summary>
        public List<SegmentAvailibility> SegmentAvailibility = new List<SegmentAvailibility>();

        protected readonly Config Config;

        protected readonly IModelRepository ModelRepository;

        protected readonly Monitor Monitor;

        protected PlatenAvailibilityBase(PlatenConfig platen, IModelRepository modelRepository, Monitor monitor, Config config)
        {
            this.Config = config;
            this.Platen = platen;
            this.Monitor = monitor;
            this.ModelRepository = modelRepository;
            // Both builders read Platen, so they must run after the fields above are assigned.
            CreateProteinAvailibilities();
            CreateSegmentAvailibilities();
        }

        public abstract bool CanCookProteinByMethod(Protein protein);

        public virtual bool CanCookProteinByType(Protein protein)
        {
            return this.CanCookProteinByType(protein.ProteinType);
        }

        public abstract bool CanCookProteinByType(string proteinType);

        public abstract bool CanCookSegmentedProteinByType(Protein protein);

        public abstract bool CanCookSegmentedProteinByType(string segmentType);

        public abstract int FreeSegmentedCellCount(string segmentType);

        public virtual int FreeCellCount()
        {
            // Total cells (looked up with an empty string) minus unserved proteins on this platen,
            // for example 6 cells with 2 placed gives 4; an occupied platen reports 0.
            return !IsOccupied() ? this.Platen.PlatenCellsCount(string.Empty) - PlacedProteins().Count : 0;
        }

        public abstract bool HasSegment(string segmentType);

        public abstract bool IsOccupied();

        public abstract bool IsSegmentOccupied(string segmentType);

        public virtual List<Protein> PlacedProteins()
        {
            // Matches on PlatenKey and keeps only unserved proteins, so a protein drops out once
            // it is served.
            return this.Monitor.FullSubOrderKeys
                .Select(a => ModelRepository.GetProtein(a))
                .Where(a => a.PlatenKey == this.Platen.PlatenKey && !a.Served)
                .ToList();
        }

        public abstract List<Protein> PlacedSegmentedProteins(string segmentType);

        private void CreateProteinAvailibilities()
        {
            foreach (var proteinType in this.Platen.ProteinAssignment)
            {
                if (!string.IsNullOrWhiteSpace(proteinType))
                {
                    this.ProteinAvailibilityList.Add(new ProteinAvailibility(proteinType) { AvailableCount = this.Platen.PlatenCellsCount(string.Empty) });
                }
            }
        }

        private void CreateSegmentAvailibilities()
        {
            foreach (var segment in this.Platen.Segments)
            {
                if (!string.IsNullOrWhiteSpace(segment?.Name))
                {
                    // Counts comma-separated cell entries: "1,2,3" gives 3, an empty string still
                    // gives 1 because Split keeps the empty entry, and null gives 0.
                    this.SegmentAvailibility.Add(new SegmentAvailibility(segment.Name) { AvailableCount = segment.Cells?.Split(',').Length ?? 0 });
                }
            }
        }
    }
}
