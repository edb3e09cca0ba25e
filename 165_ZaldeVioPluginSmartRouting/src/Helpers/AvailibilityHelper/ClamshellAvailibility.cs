/*
 * Decides whether clamshell equipment can take proteins. The monitor-level class adds up free
 * cells on the platens that accept a protein and subtracts pending proteins that are still
 * unplaced. The platen-level class decides what one platen accepts, either by protein type or by
 * the cooking method configured for that type. The monitor class uses its PlatenAvailibilityList
 * through each platen's CanCookProteinByType, CanCookProteinByMethod and FreeCellCount. A protein
 * is pending when it is in Monitor.FullSubOrderKeys with PlatenKey 0 and is neither started nor
 * served.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    internal class ClamshellMonitorAvailibility : MonitorAvailibilityBase
    {
        #region Constructors

        public ClamshellMonitorAvailibility(Config config, IModelRepository modelRepository, Monitor monitor)
            : base(config, modelRepository, monitor)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Both tests must pass: the combined relative count must cover all proteins, and each
        /// type's own count must cover the proteins of that type. Example: three proteins of type A
        /// and two of type B need at least 3 for A, 2 for B and 5 combined.
        /// </summary>
        public override bool CanCookAllProteinsImmidietaly(List<Protein> proteins)
        {
            var proteinTypes = proteins.Select(a => a.ProteinType).Distinct(StringComparer.InvariantCultureIgnoreCase);
            var calculatedTypeAvailibility = new CalculatedTypeAvailibility();
            foreach (var proteinType in proteinTypes)
            {
                // A null type is stored under NoProteinTypeKey because a dictionary key cannot be
                // null.
                calculatedTypeAvailibility.TypeSpecificRelativeProteinCount[proteinType ?? NoProteinTypeKey] = GetRelativeProteinCount(proteinType);
            }

            return GetRelativeProteinCount(proteins) >= proteins.Count
                && calculatedTypeAvailibility.TypeSpecificRelativeProteinCount.All(keyValuePair => keyValuePair.Value >= proteins.Count(a => a.ProteinType.CompareIgnoreCase(keyValuePair.Key)));
        }

        public override int GetCellVsProtein()
        {
            // Total cells on all platens minus the monitor's full sub-order keys. Example: two
            // 6-cell platens and 4 keys give 8. The result can be negative.
            return PlatenAvailibilityList.Sum(a => a.Platen.PlatenCellsCount()) - Monitor.FullSubOrderKeys.Count;
        }

        /// <summary>
        /// Free cells on platens that accept this type, minus the pending proteins of the type.
        /// Example: platens with 2 and 3 free cells and 1 pending protein give 4.
        /// </summary>
        public int GetRelativeProteinCount(string proteinType)
        {
            var maxCook = 0;
            foreach (var platenAvailibilityBase in PlatenAvailibilityList)
            {
                if (platenAvailibilityBase.CanCookProteinByType(proteinType))
                {
                    maxCook += platenAvailibilityBase.FreeCellCount();
                }
            }
            var pendingProteinCountOfType = GetPendingProteinCountOfType(proteinType);
            return maxCook - pendingProteinCountOfType;
        }

        public override int GetRelativeProteinCount(List<Protein> proteins)
        {
            // Unlike the per-type check, this Distinct compares case-sensitively.
            var proteinTypes = proteins.Select(a => a.ProteinType).Distinct();
            var platens = new List<PlatenAvailibilityBase>();
            var interferingPendingProteinCount = 0;
            foreach (var proteinType in proteinTypes)
            {
                platens.AddRange(GetPlatensWithProteinType(proteinType));
                interferingPendingProteinCount += GetPendingProteinCountOfType(proteinType);
            }
            // Distinct keeps a platen that accepts several of the types from being counted more
            // than once.
            var freeCellCount = platens.Distinct().Sum(a => a.FreeCellCount());
            return freeCellCount - interferingPendingProteinCount - GetInterferingPendingProteinCount(platens);
        }

        internal int GetPendingProteinCountOfType(string proteinType)
        {
            return Monitor.FullSubOrderKeys.Select(a => ModelRepository.GetProtein(a)).Count(a => StringHelper.CompareIgnoreCase(a.ProteinType, proteinType) && a.PlatenKey == 0 && !a.HasStarted && !a.Served);
        }

        /// <summary>
        /// Counts pending proteins that no platen accepts by type. Such a protein counts when no
        /// platen accepts it by method either, or when one of the impacted platens accepts it by
        /// method. These proteins would compete for the impacted platens' cells.
        /// </summary>
        private int GetInterferingPendingProteinCount(IEnumerable<PlatenAvailibilityBase> impactedPlatens)
        {
            return Monitor.FullSubOrderKeys.Select(a => ModelRepository.GetProtein(a))
                .Where(_ => impactedPlatens.All(pa => !pa.CanCookProteinByType(_)) && _.PlatenKey == 0 && !_.HasStarted && !_.Served).Count(_ =>
                    PlatenAvailibilityList.All(pa => !pa.CanCookProteinByType(_))
                    && (PlatenAvailibilityList.All(pa => !pa.CanCookProteinByMethod(_)) || impactedPlatens.Any(pa => pa.CanCookProteinByMethod(_))));
        }

        private List<PlatenAvailibilityBase> GetPlatensWithProteinType(string proteinType)
        {
            return PlatenAvailibilityList.Where(a => a.CanCookProteinByType(proteinType)).ToList();
        }

        #endregion
    }

    internal class ClamshellPlatenAvailibility : PlatenAvailibilityBase
    {
        #region Constructors

        public ClamshellPlatenAvailibility(PlatenConfig platen, IModelRepository modelRepository, Monitor monitor, Config config)
            : base(platen, modelRepository, monitor, config)
        { }

        #endregion

        #region Methods

        public override bool CanCookProteinByMethod(Protein protein)
        {
            if (protein.ProteinType.IsNullOrEmpty()) return false;
            // Takes the first configured entry whose type matches, ignoring case. A missing entry
            // defaults to TRADITIONAL, so only an explicit CLAMSHELL method returns true.
            var cookingMethodSection = Config.CookingMethods.Elements.FirstOrDefault(a => protein.ProteinType.CompareIgnoreCase(a.ProteinType.Value));
            var cookingMethod = cookingMethodSection?.CookingMethod.Value ?? "TRADITIONAL";
            return cookingMethod.CompareIgnoreCase("CLAMSHELL");
        }

        public override bool CanCookProteinByType(string proteinType)
        {
            if (string.IsNullOrWhiteSpace(proteinType))
            {
                return false;
            }

            // With no protein availability entries, the platen accepts only the types that the
            // config marks as CLAMSHELL. Otherwise the list alone decides.
            if (ProteinAvailibilityList.Count == 0)
            {
                if (Config.CookingMethods.IsNullOrEmpty())
                    return false;

                return Config.CookingMethods.Where(a => a.CookingMethod.Value.CompareIgnoreCase("CLAMSHELL"))
                    .Select(a => a.ProteinType.Value).Any(a => a.CompareIgnoreCase(proteinType));
            }

            return ProteinAvailibilityList.Any(a => a.ProteinType.CompareIgnoreCase(proteinType));
        }

        public override bool IsOccupied()
        {
            // A platen is occupied when every cell holds a placed protein. When some cells are
            // empty, it is occupied only if any placed protein has started.
            if (PlacedProteins().Count != Platen.PlatenCellsCount()) return PlacedProteins().Any(a => a.HasStarted);
            return true;
        }

        #endregion

        #region Segmented Area

        public override bool CanCookSegmentedProteinByType(Protein protein)
        {
            // The segment check below always returns true, so the result depends only on the type
            // or method match.
            return (CanCookProteinByType(protein) || CanCookProteinByMethod(protein)) && CanCookSegmentedProteinByType(protein.Segment);
        }

        public override bool CanCookSegmentedProteinByType(string segmentType)
        {
            return true;
        }

        /// <summary>
        /// This platen reports no segments, so segment arguments are ignored and the whole platen
        /// is used.
        /// </summary>
        public override int FreeSegmentedCellCount(string segmentType)
        {
            return FreeCellCount();
        }

        public override bool HasSegment(string segmentType)
        {
            return false;
        }

        public override bool IsSegmentOccupied(string segmentType)
        {
            return IsOccupied();
        }

        public override List<Protein> PlacedSegmentedProteins(string segmentType)
        {
            return PlacedProteins();
        }

        #endregion
    }
}
