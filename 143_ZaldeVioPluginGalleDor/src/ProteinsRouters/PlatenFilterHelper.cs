/*
 * Narrows and ranks platens for placing proteins, and chooses which orders fit the free cells.
 * SortAndFilterPlatens chains priority order, availability, protein-type assignment and clamshell
 * occupancy. The cooking-group filters prune a platen-to-proteins map by used flags and by
 * matching cook times. ProteinsCanBeDivided and the knapsack selection both size the last batch
 * through PlacingProteinAmount. ShouldConsiderUsedPlatens is static state read by
 * FilterByUsedPlaten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.GalleDor.Extensions;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.ProteinsRouters
{
    public static class PlatenFilterHelper
    {
        /// <summary>
        /// Returns null instead of an empty sequence, so callers must check for null. The
        /// assignment step falls back to its whole input, so a null result comes from the
        /// availability or occupancy steps.
        /// </summary>
        public static IEnumerable<Platen> SortAndFilterPlatens(IEnumerable<Platen> platens, Dictionary<string, string> cookingMethods, string desiredProteinType)
        {
            var orderedPlatens = FilterByEnabled(OrderByPriority(platens));

            // ToList runs the chained filters once, so Any and the returned list see the same
            // result.
            var platensForDesiredProteinType =
                FilterByNotOccupied(FilterByProteinAssignment(cookingMethods, orderedPlatens, desiredProteinType))
                .ToList();

            return platensForDesiredProteinType.Any() ? platensForDesiredProteinType : null;
        }

        public static IEnumerable<Platen> OrderByPriority(IEnumerable<Platen> platens)
        {
            // OrderBy is stable, so platens with equal priority keep their input order; lower
            // PlatenPriority values come first.
            return platens.OrderBy(platen => platen.PlatenPriority);
        }

        public static IEnumerable<Platen> FilterByEnabled(this IEnumerable<Platen> platens)
        {
            return platens.Where(platen => platen.IsAvailable);
        }

        /// <summary>
        /// Tries three tiers in turn. First come platens assigned the desired type, plus unassigned
        /// platens when that type cooks by clamshell. Next, only if no platen names the type at
        /// all, come platens assigned any type with the same cooking method. Last comes every input
        /// platen.
        /// </summary>
        public static IEnumerable<Platen> FilterByProteinAssignment(Dictionary<string, string> cookingMethods, IEnumerable<Platen> platens, string desiredProteinType)
        {
            // Materialised once because the list is enumerated several times below.
            var platenList = platens as IList<Platen> ?? platens.ToList();
            var hasProteinTypeConfigured = platenList.SelectMany(platen => platen.ProteinAssignment)
                .Distinct()
                .Any(proteinType => proteinType.CompareIgnoreCase(desiredProteinType));

            // A missing key yields a default pair whose Value is null, so the type is treated as
            // TRADITIONAL.
            var cookingMethod = cookingMethods.FirstOrDefault(a => a.Key.CompareIgnoreCase(desiredProteinType)).Value ?? "TRADITIONAL";
            var sameCookingMethodProteinTypes = cookingMethods.Where(a => a.Value.CompareIgnoreCase(cookingMethod)).Select(a => a.Key);
            // No assignment, or a single empty string, counts as unassigned and qualifies only for
            // clamshell types. For example, an unassigned platen matches a CLAMSHELL type but not
            // a TRADITIONAL one.
            var platensForDesiredProteinType = platenList.Where(platen => ((platen.ProteinAssignment.IsNullOrEmpty() || (platen.ProteinAssignment.Count == 1 && platen.ProteinAssignment.ElementAt(0) == string.Empty))
                                                                    && cookingMethod.CompareIgnoreCase("CLAMSHELL"))
                                                                   || platen.ProteinAssignment.Any(protAssign => protAssign.CompareIgnoreCase(desiredProteinType)));
            if (!platensForDesiredProteinType.Any())
            {
                // hasProteinTypeConfigured is the same for every platen, so this tier is empty
                // whenever any platen names the desired type. The same-method set also contains
                // the desired type itself.
                platensForDesiredProteinType =
                    platenList.Where(platen =>
                        !hasProteinTypeConfigured &&
                        platen.ProteinAssignment.Any(proteinType => sameCookingMethodProteinTypes.Any(a => a.CompareIgnoreCase(proteinType))))
                        .ToList();
            }

            if (!platensForDesiredProteinType.Any())
            {
                // With no match at any tier, the input is returned unfiltered and keeps its
                // priority order.
                return platenList;
            }

            return platensForDesiredProteinType;
        }

        public static IEnumerable<Platen> FilterByNotOccupied(this IEnumerable<Platen> platens)
        {
            // Only clamshell-mode platens can be excluded, and only when a cell holds a started or
            // canceled protein; other platens always pass.
            return platens.Where(platen => !(platen.IsInClamshellMode && platen.Cells.Any(p => p.Protein != null && (p.Protein.IsStarted || p.Protein.IsCanceled))));
        }

        /// <summary>
        /// Drops groups whose platen is marked Used. If the flag is off or every platen is used,
        /// all flags are reset first and every group returns. For example, with A used and B unused
        /// only B returns, but with both used both are reset and returned.
        /// </summary>
        public static Dictionary<Platen, SelectedProteins> FilterByUsedPlaten(Dictionary<Platen, SelectedProteins> cookingGroups)
        {
            if (!ShouldConsiderUsedPlatens || cookingGroups.Keys.All(platen => platen.Used))
            {
                // The reset writes to the platen objects themselves, so it lasts beyond this call.
                cookingGroups.Keys.Each(platen => platen.Used = false);
            }

            return (from cookingGroup in cookingGroups where cookingGroup.Key.Used == false select cookingGroup).ToDictionary(a => a.Key, a => a.Value);
        }

        public static Dictionary<Platen, SelectedProteins> FilterBySameCookingTime(Dictionary<Platen, SelectedProteins> cookingGroups)
        {
            // A clamshell platen passes only if its occupied cells and the candidate proteins
            // share exactly one distinct non-null cook time. Cells at 90 with candidates at 90
            // pass, and a 120 candidate fails. No known times gives a count of zero, which also
            // fails.
            return (from cookingGroup in cookingGroups
                where !cookingGroup.Key.IsInClamshellMode ||
                      (from c in cookingGroup.Key.Cells
                          select c.Protein?.SmartRoutingCookingTime).Concat(from p in cookingGroup.Value.Proteins
                          select p?.SmartRoutingCookingTime).Where(cookTime => cookTime.HasValue).Distinct()
                      .Count() == 1
                select cookingGroup).ToDictionary(a => a.Key, a => a.Value);
        }

        public static bool PlatenHasSameCookingTimeProteins(Platen platen, Protein placingProtein)
        {
            // Wraps one protein in a one-entry map so the group rule applies; true means the
            // platen survived.
            var result = new Dictionary<Platen, SelectedProteins> { { platen, new SelectedProteins { Proteins = new List<Protein> { placingProtein } } } };
            var filtered = FilterBySameCookingTime(result);
            return filtered.Count == 1;
        }

        /// <summary>
        /// Treats every protein as having the first protein's segment; First throws on an empty
        /// list.
        /// </summary>
        public static bool ProteinsCanBeDivided(Platen currentPlaten,
                                  List<Protein> proteins,
                                  List<Platen> availablePlatens)
        {
            var numberOfProteins = proteins.Count;
            var segment = proteins.First().Segment;

            // Refuses when this platen segments without this segment but another available platen
            // defines it, leaving the batch for that platen.
            var platenDosentHaveTheSameSegmentAndAnotherPaltenHasIt = currentPlaten.SegmentationEnabled && !currentPlaten.SegmentDefined(segment) &&
                                                                      availablePlatens.Any(p => p.SegmentDefined(segment));

            if (platenDosentHaveTheSameSegmentAndAnotherPaltenHasIt)
                return false;

            var clamshellCells = currentPlaten.GetNumberOfCellsWhichCanCookProtein(segment);
            var emptyClamshellCells = currentPlaten.GetNumberOfEmptyCellsWhichCanCookProtein(segment);

            if (currentPlaten.IsInClamshellMode)
            {
                // On a clamshell platen, one clamshell protein blocked by cook time rejects the
                // whole batch.
                if (proteins.Any(p => p.CookingMethod == CookingMethod.Clamshell && p.BlockStatus == ProteinBlockStatus.BlockedByCookTime))
                {
                    return false;
                }
            }

            // The whole batch fits in the matching cells that are empty right now.
            if (numberOfProteins <= emptyClamshellCells)
                return true;

            // Despite its name, true means some other platen with the segment has room for the
            // whole batch, so this platen refuses it.
            var thereIsNoOtherPlatenWhichIsFree = availablePlatens.Any(
                pla => pla.SegmentDefined(segment) && !(numberOfProteins > pla.GetNumberOfEmptyCellsWhichCanCookProtein(segment)));

            if (thereIsNoOtherPlatenWhichIsFree)
                return false;

            // The remainder check applies only to clamshell platens or to batches where every
            // protein has the highest cook time; other batches are allowed.
            var fitsEvenRemainder = currentPlaten.IsInClamshellMode || proteins.All(p => p.IsHighestCookTime);
            // Only the last batch must fit, e.g. 7 proteins on 4 cells gives 7 % 4 = 3, which needs
            // 3 empty cells.
            return fitsEvenRemainder ? (PlacingProteinAmount(numberOfProteins, clamshellCells) <= emptyClamshellCells) : true;
        }

        /// <summary>
        /// Runs a 0/1 knapsack over orders in which each order's weight and value both equal its
        /// PlacingProteinAmount and the capacity is emptyCells. The result is the set of orders
        /// that fills the most empty cells. The traceback adds orders from last to first, so the
        /// list is in reverse input order.
        /// </summary>
        public static List<Order> GetOrdersByKnapSackAlgorithm(IList<IGrouping<Order, Protein>> grouped, int emptyCells, int availableCells)
        {
            // Row 0 and column 0 stay zero, as the base cases for no orders and no cells.
            var results = new int[grouped.Count + 1, emptyCells + 1];
            for (var orderNum = 1; orderNum <= grouped.Count; orderNum++)
            {
                for (var emptyCell = 1; emptyCell <= emptyCells; emptyCell++)
                {
                    // For example, 7 proteins with 4 available cells need 3 cells, and 8 proteins
                    // need 4.
                    var amountNeeded = PlacingProteinAmount(grouped[orderNum - 1].Count(), availableCells);
                    if (amountNeeded <= emptyCell)
                    {
                        // Keeps the better of two options: skipping this order, or taking it and
                        // using the capacity left over.
                        results[orderNum, emptyCell] = Math.Max(results[orderNum - 1, emptyCell], results[orderNum - 1, emptyCell - amountNeeded] + amountNeeded);
                    }
                    else
                    {
                        results[orderNum, emptyCell] = results[orderNum - 1, emptyCell];
                    }
                }
            }

            //Trace back to find which elements were used
            var selectedOrders = new List<Order>();
            var n = grouped.Count; var w = emptyCells;
            while (n > 0 && w > 0)
            {
                // A changed value means this order was taken, so its weight is subtracted from the
                // remaining capacity.
                if (results[n, w] != results[n - 1, w])
                {
                    selectedOrders.Add(grouped[n - 1].Key);
                    w -= PlacingProteinAmount(grouped[n - 1].Count(), availableCells);
                    n--;
                }
                else
                {
                    n--;
                }
            }
            return selectedOrders;
        }

        /// <summary>
        /// Gives the cells the last batch needs: the remainder when it is nonzero, otherwise a full
        /// batch. For example, with 4 cells, 10 gives 2, 8 gives 4 and 0 gives 4. Zero
        /// availableCells throws DivideByZeroException.
        /// </summary>
        public static int PlacingProteinAmount(int proteintCount, int availableCells)
        {
            return proteintCount % availableCells != 0 ? proteintCount % availableCells : availableCells;
        }

        /// <summary>
        /// Static and settable, so every caller shares one value; it starts true.
        /// </summary>
        public static bool ShouldConsiderUsedPlatens { get; set; } = true;
    }
}
