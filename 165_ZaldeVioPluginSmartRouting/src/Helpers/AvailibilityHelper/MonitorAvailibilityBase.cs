/*
 * Works out whether one monitor's active platens can take a set of proteins. The constructor
 * builds one platen-availability object per active platen, and each question is answered by
 * combining them. The plain checks ask whether every protein has some platen that accepts it by
 * type or by method. The segmented checks add up free segment cells on the matching platens, then
 * subtract proteins still waiting to be placed, found by looking up the monitor's sub-order keys
 * in the model repository. Subclasses supply the immediate-cooking and relative-count rules.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using ZaldeVio.Contracts.TalvoNo.Config;
    using ZaldeVio.Contracts.TalvoNo.DraviDex;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Model;
    using ZaldeVio.Plugin.SmartRouting.Model.Order;
    using Monitor = ZaldeVio.Plugin.SmartRouting.Model.Monitor;

    internal abstract class MonitorAvailibilityBase : IMonitorAvailibility, ISegmentedMonitorAvailibility
    {
        /// <summary>
        /// Fallback keys used in place of a null protein type or segment type, so counts grouped by
        /// type always have a non-null key.
        /// </summary>
        protected const string NoProteinTypeKey = "no_proteinType";
        protected const string NoSegmentTypeKey = "no_segmentType";

        /// <summary>
        /// Filled once in the constructor from the platens that were Active at that moment; later
        /// platen state changes are not picked up.
        /// </summary>
        public List<PlatenAvailibilityBase> PlatenAvailibilityList = new List<PlatenAvailibilityBase>();

        protected readonly Config Config;

        protected readonly IModelRepository ModelRepository;

        protected MonitorAvailibilityBase(Config config, IModelRepository modelRepository, Monitor monitor)
        {
            this.Config = config;
            this.ModelRepository = modelRepository;
            this.Monitor = monitor;
            // Runs after the fields are assigned because it reads Monitor.Platens and passes
            // ModelRepository, Monitor and Config to each platen object.
            CreatePlatenAvailibilities();
        }

        public Monitor Monitor { get; }

        public abstract bool CanCookAllProteinsImmidietaly(List<Protein> proteins);

        public abstract int GetCellVsProtein();

        /// <summary>
        /// True only if each protein is accepted by type on at least one platen; an empty list
        /// yields true.
        /// </summary>
        public virtual bool CanCookAllProteins(List<Protein> proteins)
        {
            return proteins.All(protein => this.PlatenAvailibilityList.Any(a => a.CanCookProteinByType(protein)));
        }

        /// <summary>
        /// This method should be  direcly called only in calculated does not contains any segmented proteins
        /// </summary>
        /// <param name="proteins">Proteins</param>
        /// <returns>If proteins can be cooked or not</returns>
        public virtual bool CanCookAllProteinsByMethod(List<Protein> proteins)
        {
            return proteins.All(protein => this.PlatenAvailibilityList.Any(a => a.CanCookProteinByMethod(protein)));
        }

        /// <summary>
        /// Same all/any rule as CanCookAllProteins, but matching each protein against platen
        /// segments rather than protein types.
        /// </summary>
        public virtual bool CanCookAllSegmentedProteins(List<Protein> proteins)
        {
            return proteins.All(protein => this.PlatenAvailibilityList.Any(platen => platen.CanCookSegmentedProteinByType(protein)));
        }

        public abstract int GetRelativeProteinCount(List<Protein> proteins);

        /// <summary>
        /// Clamshell proteins are those whose type is configured with cooking method CLAMSHELL,
        /// compared ignoring case. They are checked through the subclass's
        /// CanCookAllProteinsImmidietaly and left out of the per-segment counts. The remaining
        /// proteins must fit per segment, and all proteins together must fit in the combined
        /// segment count.
        /// </summary>
        public virtual bool CanCookAllSegmentedProteinsImmidietaly(List<Protein> proteins)
        {
            var result = true;
            var clamshellProteins = new List<Protein>();

            // when the product is in clamshell, we should not cook it but after it is going to be cooked in two platens, so we have to remove it too from the detailed calculation
            if (!this.Config.CookingMethods.IsNullOrEmpty())
            {
                var clamshellProteinTypes = this.Config.CookingMethods.Where(a => a.CookingMethod.Value.CompareIgnoreCase("CLAMSHELL")).Select(a => a.ProteinType.Value).ToArray();
                if (clamshellProteinTypes.Any())
                {
                    clamshellProteins = proteins.Where(_ => clamshellProteinTypes.Any(ctp => ctp.CompareIgnoreCase(_.ProteinType))).ToList();
                    if (clamshellProteins.Any())
                    {
                        result = this.CanCookAllProteinsImmidietaly(clamshellProteins);
                    }
                }
            }

            // Segment names are deduplicated ignoring case, so segments "Grill", "grill" and
            // "Side" produce two keys; a null segment is stored under NoSegmentTypeKey.
            var segmentTypes = proteins.Except(clamshellProteins).Select(a => a.Segment).Distinct(StringComparer.InvariantCultureIgnoreCase);

            var impactedDetails = new CalculatedTypeAvailibility();
            foreach (var segmentType in segmentTypes)
            {
                impactedDetails.TypeSpecificRelativeProteinCount[segmentType ?? NoSegmentTypeKey] = this.GetRelativeSegmentedProteinCount(segmentType);
            }

            // Example: if segment A has 3 free cells with 1 pending protein (relative count 2) and
            // the request holds 2 A proteins, that key passes; 3 A proteins would fail it.
            return result && GetRelativeSegmentedProteinCount(proteins) >= proteins.Count
                          && impactedDetails.TypeSpecificRelativeProteinCount.All(keyValuePair => keyValuePair.Value >= proteins.Count(a => a.Segment.CompareIgnoreCase(keyValuePair.Key)));
        }

        /// <summary>
        /// Adds free cells of segmentType over every platen having that segment, then subtracts
        /// unplaced (PlatenKey 0), unstarted, unserved proteins of the same segment; the result
        /// goes negative when pending proteins outnumber free cells, for example 4 free and 5
        /// pending gives -1.
        /// </summary>
        public virtual int GetRelativeSegmentedProteinCount(string segmentType)
        {
            var result = 0;
            foreach (var platen in this.PlatenAvailibilityList)
            {
                if (platen.HasSegment(segmentType))
                {
                    result += platen.FreeSegmentedCellCount(segmentType);
                }
            }

            return result - this.GetPendingSegmentedProteinCountOfType(segmentType);
        }

        /// <summary>
        /// Platens are gathered per segment type and then deduplicated, so a platen with segments A
        /// (2 free) and B (1 free) contributes 3 once, even though it was added to the list for
        /// both A and B.
        /// </summary>
        public virtual int GetRelativeSegmentedProteinCount(List<Protein> proteins)
        {
            var segmentTypes = proteins.Select(a => a.Segment).Distinct(StringComparer.InvariantCultureIgnoreCase).ToArray();
            var platens = new List<PlatenAvailibilityBase>();

            var pendingSegmentsCount = 0;
            foreach (var segmentType in segmentTypes)
            {
                platens.AddRange(PlatenAvailibilityList.Where(a => a.HasSegment(segmentType)));
                pendingSegmentsCount += this.GetPendingSegmentedProteinCountOfType(segmentType);
            }

            // Each distinct platen is asked for its free cells in every requested segment type and
            // the results are summed. Pending proteins of those types are subtracted, and so are
            // the interfering pending proteins counted over the same platens.
            return platens.Distinct().Sum(a => segmentTypes.Sum(a.FreeSegmentedCellCount))
                   - pendingSegmentsCount
                   - this.GetInterferingPendingSegmentedProteinCount(platens);
        }

        public virtual bool HasSegment(string segmentType)
        {
            return this.PlatenAvailibilityList.Any(a => a.HasSegment(segmentType));
        }

        public virtual bool HasSegments()
        {
            return !this.Monitor.CalculatedPlatenSegments.IsNullOrEmpty();
        }

        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return "Availibility for " + this.Monitor?.Side;
        }

        /// <summary>
        /// Counts unplaced, unstarted, unserved proteins whose segment no impacted platen accepts
        /// and which no platen on the monitor accepts by segment. Such a protein is counted only
        /// when the monitor has no segment-less platen, or when at least one segment-less platen is
        /// among the impacted ones.
        /// </summary>
        protected virtual int GetInterferingPendingSegmentedProteinCount(IEnumerable<PlatenAvailibilityBase> impactedPlatens)
        {
            var pendingSegmentedProteins = this.Monitor.FullSubOrderKeys.Select(a => ModelRepository.GetProtein(a)).Where(_ => impactedPlatens.All(pa => !pa.CanCookSegmentedProteinByType(_.Segment)) && _.PlatenKey == 0 && !_.HasStarted && !_.Served);

            var platensWithNoSegments = this.PlatenAvailibilityList.Where(a => a.SegmentAvailibility.IsNullOrEmpty()).ToArray();
            return pendingSegmentedProteins.Count(_ => this.PlatenAvailibilityList.All(pa => !pa.CanCookSegmentedProteinByType(_))
                                                       && (!platensWithNoSegments.Any() || platensWithNoSegments.Intersect(impactedPlatens).Any()));
        }

        /// <summary>
        /// Pending means not yet placed on a platen (PlatenKey 0), not started and not served; each
        /// sub-order key costs one repository lookup per call.
        /// </summary>
        protected virtual int GetPendingSegmentedProteinCountOfType(string segmentType)
        {
            return this.Monitor.FullSubOrderKeys
                       .Select(a => ModelRepository.GetProtein(a))
                       .Count(a => a.Segment.CompareIgnoreCase(segmentType) && a.PlatenKey == 0 && !a.HasStarted && !a.Served);
        }

        /// <summary>
        /// Platens flagged IsClamshellCooking get a clamshell availability object, all others a
        /// traditional one; inactive platens are skipped entirely.
        /// </summary>
        private void CreatePlatenAvailibilities()
        {
            foreach (var platen in this.Monitor.Platens.Where(platen => platen.State == PlatenState.Active))
            {
                this.PlatenAvailibilityList.Add(!platen.IsClamshellCooking
                    ? new TraditionalPlatenAvailibility(platen, ModelRepository, Monitor, Config)
                    : (PlatenAvailibilityBase)new ClamshellPlatenAvailibility(platen, ModelRepository, Monitor, Config));
            }
        }
    }
}
