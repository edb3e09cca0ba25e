/*
 * Fills grill platens automatically with pending proteins, working per protein type.
 * FillGrillCellAutomatically asks GetOrdersWhichCanBePlaced for one candidate order per pending
 * type, then PlatenFiltering builds a group of proteins per suitable platen for it. The first
 * platen in that filtered map is filled. PrioritizedOrders is the shared state: it is pruned of
 * fully served orders, grown with every order that contributed proteins or was skipped over, and
 * consulted before the plain Orders list when choosing the next candidate. Group sizes follow the
 * cell counts of the platen segment, and in clamshell mode FindBestFitOrders may top a group up
 * with proteins from later orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.GalleDor.Extensions;
using ZaldeVio.Plugin.GalleDor.Model;
using ZaldeVio.Plugin.GalleDor.Persistence;

namespace ZaldeVio.Plugin.GalleDor.ProteinsRouters
{
    public class ClamshellProteinRouter : ProteinRouter
    {
        public ClamshellProteinRouter(GalleDorState state, IPersistenceService persistenceService, string noSegmentKey)
            : base(state, persistenceService, noSegmentKey)
        {
        }

        /// <summary>
        /// Each pass tries the current candidate of every protein type once. The flag is set
        /// whenever a placement happens, so a pass that places nothing returns instead of looping
        /// forever. Candidates are recomputed after each pass because placements change pending
        /// proteins and PrioritizedOrders.
        /// </summary>
        public override void FillGrillCellAutomatically()
        {
            var ordersWhichCanBePlaced = GetOrdersWhichCanBePlaced();
            while (ordersWhichCanBePlaced.Any())
            {
                var blockingDetected = false;
                foreach (var nextOrder in ordersWhichCanBePlaced)
                {
                    var filteredPlatens = PlatenFiltering(nextOrder);
                    if (filteredPlatens.Any())
                    {
                        var selectedGroup = PlatenSelection(filteredPlatens);
                        // PlaceProtein throws if a cell cannot be filled, so the priority,
                        // unblocking and storing steps below only run once the whole group is on
                        // the platen.
                        PlaceProtein(selectedGroup);
                        blockingDetected = true;
                        AddOrdersWhichWasSplitAndSkippedToPrioritizedOrders(selectedGroup);
                        // UnblockableProteins may be null when no blocked proteins were found;
                        // TryMarkBlockedProteinsToBeUnblocked returns early in that case.
                        TryMarkBlockedProteinsToBeUnblocked(selectedGroup.Value.UnblockableProteins, nextOrder.Value);
                        PersistenceService.StoreOrder(nextOrder.Value);
                    }
                }
                if (!blockingDetected)
                {
                    return;
                }
                ordersWhichCanBePlaced = GetOrdersWhichCanBePlaced();
            }
        }

        /// <summary>
        /// Returns a map from protein type to the one order that may be served next for it. A
        /// prioritized order that has placeable proteins of the type wins, unless an earlier
        /// prioritized order still waits on that type. Otherwise the first matching order from
        /// Orders is used, unless an order with an earlier StartDate still has a non-Unblockable
        /// pending protein of the type.
        /// </summary>
        public Dictionary<string, Order> GetOrdersWhichCanBePlaced()
        {
            // Dropping orders with nothing left to serve keeps them from blocking later orders in
            // the checks below.
            PrioritizedOrders = PrioritizedOrders.Where(order => order.OrderedProteins.Any(p => !p.IsServed)).ToList();
            List<string> pendingProteinTypes = Orders.SelectMany(o => o.GetPendingProteinTypes()).Distinct().ToList();
            var firstOrdersDictionary = new Dictionary<string, Order>();
            if (!pendingProteinTypes.Any())
            {
                return firstOrdersDictionary;
            }
            pendingProteinTypes.Each(proteinType =>
            {
                // A null protein type is turned into an empty string so it can be used as a
                // dictionary key.
                var selectedProteinType = proteinType ?? string.Empty;
                var orderInPrio = FindFirstOrder(PrioritizedOrders, selectedProteinType);
                if (orderInPrio != null)
                {
                    // Looks only at prioritized orders ahead of the candidate. For example, with
                    // prioritized orders A, B, C and candidate C, a pending protein of this type
                    // in A or B that is neither Unblockable nor BlockedByCookTime holds C back.
                    var allOrdersInPrioBeforeOrderCandidateAvailable = PrioritizedOrders.TakeWhile(order => order.OrderKey != orderInPrio.OrderKey).ToList().Any(order => 
                        order.PendingProteins.Where(p => p.BlockStatus != ProteinBlockStatus.Unblockable && p.BlockStatus != ProteinBlockStatus.BlockedByCookTime).Any(protein => protein.ProteinType.CompareIgnoreCase(selectedProteinType)));
                    if (!allOrdersInPrioBeforeOrderCandidateAvailable)
                    {
                        firstOrdersDictionary[selectedProteinType] = orderInPrio;
                        // This return leaves the lambda for this type only. When the candidate is
                        // held back, the else branch is not tried, so the type gets no entry in
                        // this pass.
                        return;
                    }
                }
                else
                {
                    var firstOrder = FindFirstOrder(Orders, selectedProteinType);
                    if (firstOrder == null)
                    {
                        return;
                    }
                    // Only strictly earlier StartDates count, so an order with the same StartDate
                    // as the candidate never holds it back.
                    var ordersBeforeCandidateOrder = Orders.Where(order => order.PendingProteins.Any()).Where(order => order.StartDate < firstOrder.StartDate).ToList();
                    if (!ordersBeforeCandidateOrder.Any() || !ordersBeforeCandidateOrder.Any(order => order.PendingProteins.Where(p => p.BlockStatus != ProteinBlockStatus.Unblockable).Any(protein => protein.ProteinType.CompareIgnoreCase(selectedProteinType))))
                    {
                        firstOrdersDictionary[selectedProteinType] = firstOrder;
                    }
                }
            });
            return firstOrdersDictionary;
        }

        /// <summary>
        /// For each order, only its placeable proteins of the type that share the longest
        /// SmartRoutingCookingTime are kept. For cooking times 300, 300 and 120, the two 300
        /// proteins are kept. The first kept order with a protein not BlockedByCookTime is
        /// returned. If every kept order is fully blocked, the first kept order is returned, and
        /// null if none has a match.
        /// </summary>
        private Order FindFirstOrder(IEnumerable<Order> orders, string selectedProteinType)
        {
            var ordersWithTheirPlaceableProteinsGroupedByCookingTime = new Dictionary<Order, List<Protein>>();
            orders.Each(order =>
            {
                var placeableProteinsGroup = order.PendingProteins
                    .Where(protein => protein.IsPlaceable && protein.ProteinType.CompareIgnoreCase(selectedProteinType))
                    .OrderByDescending(protein => protein.SmartRoutingCookingTime)
                    .GroupBy(protein => protein.SmartRoutingCookingTime)
                    .FirstOrDefault()?.ToList();
                if (placeableProteinsGroup != null)
                {
                    ordersWithTheirPlaceableProteinsGroupedByCookingTime[order] = placeableProteinsGroup;
                }
            });
            var lastNotBlockedOrder = ordersWithTheirPlaceableProteinsGroupedByCookingTime.FirstOrDefault(order => order.Value.Any(protein => protein.BlockStatus != ProteinBlockStatus.BlockedByCookTime)).Key;
            if (lastNotBlockedOrder == null)
            {
                lastNotBlockedOrder = ordersWithTheirPlaceableProteinsGroupedByCookingTime.FirstOrDefault().Key;
            }
            return lastNotBlockedOrder;
        }

        /// <summary>
        /// Skips orders whose OrderKey is already present. The check runs again for each element
        /// after the previous additions, so duplicates within nextOrders are added only once. New
        /// orders go to the end, which keeps the existing priority order.
        /// </summary>
        private void AddOrderToPrioritizedOrders(IEnumerable<Order> nextOrders)
        {
            foreach (var nextOrder in nextOrders.Where(nextOrder => PrioritizedOrders.All(order => order.OrderKey != nextOrder.OrderKey)))
            {
                PrioritizedOrders.Add(nextOrder);
            }
        }

        /// <summary>
        /// Takes the order's pending proteins of the type (the map key), excluding Unblockable
        /// ones, and keeps those with the longest cooking time. With segmentation on, segments are
        /// ranked by protein count, most first.
        /// </summary>
        private AvailableProteins GetAvailableProteins(Platen platen, KeyValuePair<string, Order> nextOrder)
        {
            var availableProteins = new AvailableProteins();
            var placeableProteins = nextOrder.Value.PendingProteins
                .Where(p => p.ProteinType.CompareIgnoreCase(nextOrder.Key))
                .Where(p => p.BlockStatus != ProteinBlockStatus.Unblockable)
                .OrderByDescending(p => p.SmartRoutingCookingTime)
                .GroupBy(g => g.SmartRoutingCookingTime)
                .FirstOrDefault()?.ToList();
            if (placeableProteins.IsNullOrEmpty())
            {
                return availableProteins;
            }
            if (!platen.SegmentationEnabled)
            {
                availableProteins.SegmentType = null;
                availableProteins.Proteins = placeableProteins;
                return availableProteins;
            }
            var segmentTypeCounts =
                placeableProteins.GroupBy(p => p.Segment).OrderByDescending(group => group.Count()).ToDictionary(
                    a => a.Key, a => a.ToList());
            var freeSpotsInfo = new Dictionary<string, int>();
            foreach (var segmentCount in segmentTypeCounts)
            {
                var availableAmountOfProteins = segmentCount.Value.Count;
                var numberOfProteinsWhichCanBeCookedOnCurrentlySegment = platen.GetNumberOfCellsWhichCanCookProtein(segmentCount.Key);
                // Cell count minus protein count, reduced modulo the cell count, keeps its sign in
                // C#. For 4 cells: 6 proteins gives -2 % 4 = -2, 8 proteins gives 0, and 2
                // proteins gives 2. A nonzero cell count is required here, since a zero count
                // reaches the modulo and throws DivideByZeroException.
                var freeSpotsOnPlatenForCurrentlySegment = numberOfProteinsWhichCanBeCookedOnCurrentlySegment - availableAmountOfProteins;
                if (numberOfProteinsWhichCanBeCookedOnCurrentlySegment != 1)
                {
                    freeSpotsOnPlatenForCurrentlySegment %= numberOfProteinsWhichCanBeCookedOnCurrentlySegment;
                }
                freeSpotsInfo[segmentCount.Key] = freeSpotsOnPlatenForCurrentlySegment;
            }
            // A negative value means the segment holds more proteins than cells and is not an
            // exact multiple of them. The first such segment, the one with the most proteins, is
            // chosen.
            var freeSegment = freeSpotsInfo.Where(segment => segment.Value < 0).ToList();
            if (freeSegment.Any())
            {
                availableProteins.SegmentType = freeSegment.First().Key;
                availableProteins.Proteins = segmentTypeCounts[freeSegment.First().Key].ToList();
                return availableProteins;
            }
            // Fallback: uses the segment with the most proteins unless some segment has a protein
            // count that is an exact multiple of its cells while its empty cells are not. For
            // example, 8 proteins on 4 cells with 2 empty cells blocks the fallback. If the
            // fallback is blocked, SegmentType and Proteins are left unset.
            if (!freeSpotsInfo.Any(dict =>
                {
                    var availableAmountOfProteins = segmentTypeCounts[dict.Key].Count;
                    var numberOfProteinsWhichCanBeCookedOnCurrentlySegment = platen.GetNumberOfCellsWhichCanCookProtein(dict.Key);
                    var freeSpotsOnTheCurrentlySegmentWithCookingTimeOfHighestCandidate =
                        platen.GetNumberOfEmptyCellsWhichCanCookProtein(dict.Key);
                    return availableAmountOfProteins%numberOfProteinsWhichCanBeCookedOnCurrentlySegment == 0 &&
                           availableAmountOfProteins%numberOfProteinsWhichCanBeCookedOnCurrentlySegment !=
                           freeSpotsOnTheCurrentlySegmentWithCookingTimeOfHighestCandidate%
                           numberOfProteinsWhichCanBeCookedOnCurrentlySegment;
                }) && !freeSpotsInfo.IsNullOrEmpty())
            {
                availableProteins.SegmentType = freeSpotsInfo.FirstOrDefault().Key;
                availableProteins.Proteins = segmentTypeCounts[freeSpotsInfo.FirstOrDefault().Key];
            }
            return availableProteins;
        }

        /// <summary>
        /// Available proteins are worked out per platen, because segmentation and cell counts
        /// differ between platens. Platens that yield no proteins are left out.
        /// </summary>
        private Dictionary<Platen, SelectedProteins> CalculateCookingGroups(List<Platen> platens, KeyValuePair<string, Order> nextOrder)
        {
            var cookingGroup = new Dictionary<Platen, SelectedProteins>();
            foreach (var platen in platens)
            {
                var availableProteins = GetAvailableProteins(platen, nextOrder);
                var proteins = GetProteinsWhichCanBeCookedOnThisPlaten(platen, nextOrder, availableProteins, platens);
                if (!proteins.Proteins.IsNullOrEmpty())
                {
                    cookingGroup[platen] = proteins;
                }
            }
            return cookingGroup;
        }

        /// <summary>
        /// Clamshell platens take the remainder beyond full loads, regardless of how many cells are
        /// empty. Other platens are also capped by their empty cells. For 7 proteins, 4 cells and 2
        /// empty cells, clamshell gives 3 and other platens give 2. A multiple of the cell count
        /// gives 0.
        /// </summary>
        private int GetPlaceableProteinCountDependingOnPlatenType(Platen platen, int numberOfProteins, int numberOfCellsWhichCanCookProtein, int numberOfEmptyCellsWhichCanCookProtein)
        {
            return platen.IsInClamshellMode ? numberOfProteins % numberOfCellsWhichCanCookProtein : Math.Min((numberOfProteins % numberOfCellsWhichCanCookProtein), numberOfEmptyCellsWhichCanCookProtein);
        }

        private SelectedProteins GetProteinsWhichCanBeCookedOnThisPlaten(Platen platen, KeyValuePair<string, Order> nextOrder,
            AvailableProteins availableProteins, List<Platen> allPlatens)
        {
            var selectedProteinToBePlace = new SelectedProteins();
            string segment = availableProteins.SegmentType;
            if (!availableProteins.Proteins.Any() || !PlatenFilterHelper.ProteinsCanBeDivided(platen, availableProteins.Proteins, allPlatens))
            {
                return selectedProteinToBePlace;
            }
            var allAvailableProteinsOnOlderOrders = availableProteins.Proteins.Count;
            var amountOfReservedProteinsOnOlderOrders = availableProteins.Proteins.Count(p => p.IsReserved);
            var numberOfProteinsWhichCanBeCookedOnCurrentlySegment = platen.GetNumberOfCellsWhichCanCookProtein(segment);
            var freeSpotsOnCurrentlySegment = platen.GetNumberOfEmptyCellsWhichCanCookProtein(segment);
            // Reserved proteins are left out of the count. For example, 6 available proteins with
            // 1 reserved on 4 cells gives 5 % 4 = 1 for a clamshell platen.
            var availableSpotsNormalized = GetPlaceableProteinCountDependingOnPlatenType(platen, allAvailableProteinsOnOlderOrders - amountOfReservedProteinsOnOlderOrders, numberOfProteinsWhichCanBeCookedOnCurrentlySegment, freeSpotsOnCurrentlySegment);
            // With 6 proteins, 4 cells, 3 empty cells and 1 reserved protein, this is 6 % 4 - 3 -
            // 1 = -2. A value of zero or less means the remainder fits into the free cells, so any
            // blocked proteins in the list are offered for unblocking.
            var nextAfterOldestWithoutFreeSpots = allAvailableProteinsOnOlderOrders % numberOfProteinsWhichCanBeCookedOnCurrentlySegment - freeSpotsOnCurrentlySegment - amountOfReservedProteinsOnOlderOrders;
            if (nextAfterOldestWithoutFreeSpots <= 0 && availableProteins.Proteins.Any(p => p.IsBlocked))
            {
                selectedProteinToBePlace.UnblockableProteins = availableProteins.Proteins;
            }
            if (availableSpotsNormalized != 0)
            {
                selectedProteinToBePlace.Proteins =
                    availableProteins.Proteins.Where(p => p.IsPlaceable).Take(availableSpotsNormalized).ToList();
            }
            else
            {
                // When the count is an exact multiple of the cell count, a full load is placed
                // only if every cell of the segment is empty.
                if (numberOfProteinsWhichCanBeCookedOnCurrentlySegment != freeSpotsOnCurrentlySegment)
                {
                    return selectedProteinToBePlace;
                }
                selectedProteinToBePlace.Proteins =
                    availableProteins.Proteins.Where(p => p.IsPlaceable).Take(numberOfProteinsWhichCanBeCookedOnCurrentlySegment).ToList();
            }

            // Topping up from other orders happens only on clamshell platens and only when
            // skipping orders is allowed.
            if (State.MaxNumberOfOrdersToSkip == 0 || !platen.IsInClamshellMode)
            {
                return selectedProteinToBePlace;
            }
            return FindBestFitOrders(platen, selectedProteinToBePlace, nextOrder.Key, segment, nextOrder.Value.OrderKey);
        }

        /// <summary>
        /// An empty list satisfies both All checks but changes nothing. After the first branch
        /// runs, every status is Unblockable, so the second branch cannot run in the same call.
        /// Reserved proteins are collected before their status is changed, and are then marked
        /// Placed.
        /// </summary>
        private void TryMarkBlockedProteinsToBeUnblocked(List<Protein> placingProteins, Order nextOrder)
        {
            if (placingProteins == null)
            {
                return;
            }
            if (placingProteins.All(p => p.BlockStatus == ProteinBlockStatus.BlockedByCookTime))
            {
                placingProteins.Each(p => p.BlockStatus = ProteinBlockStatus.Unblockable);
            }
            if (placingProteins.All(p => p.BlockStatus == ProteinBlockStatus.UnblockedByCookTime))
            {
                var reservedProteins = placingProteins.Where(p => p.IsReserved).ToList();
                placingProteins.Each(p => p.BlockStatus = ProteinBlockStatus.Unblockable);
                placingProteins.Each(p => nextOrder.UnblockProtein(p.Key));
                reservedProteins.Each(p => p.Status = ProteinStatus.Placed);
            }
        }

        /// <summary>
        /// Any prioritized order still waiting on this type (and segment, when segmentation is on)
        /// stops the top-up, including the current order itself. Otherwise, up to
        /// MaxNumberOfOrdersToSkip + 1 other orders are considered, taken in Orders sequence, using
        /// their waiting proteins grouped by order.
        /// </summary>
        private SelectedProteins FindBestFitOrders(Platen platen, SelectedProteins startingProteins, string proteinType, string segment, string orderKey)
        {
            var candidateOrders = PrioritizedOrders.Where(o => o.PendingProteins.Any()).SelectMany(order => order.PendingProteins).Where(p => proteinType.CompareIgnoreCase(p.ProteinType) && (!platen.SegmentationEnabled || segment == null || segment.CompareIgnoreCase(p.Segment))).Select(p => p.OrderKey).ToList();
            var filteredOrders = Orders.Where(o => o.OrderKey != orderKey).Where(o => o.PendingProteins.Any()).Take(State.MaxNumberOfOrdersToSkip + 1).SelectMany(order => order.PendingProteins).Where(p => proteinType.CompareIgnoreCase(p.ProteinType) && (!platen.SegmentationEnabled || segment.CompareIgnoreCase(p.Segment))).Where(p => p.IsWaiting).GroupBy(p => State.FindOrder(p.OrderKey));
            if (candidateOrders.Any())
            {
                return startingProteins;
            }
            // The knapsack is limited to the empty cells left after the proteins already selected.
            var maxCountOfCellsOnSegment = platen.GetNumberOfEmptyCellsWhichCanCookProtein(segment) - startingProteins.Proteins.Count;
            var availableCells = platen.GetNumberOfCellsWhichCanCookProtein(segment);
            var ordersToFill = PlatenFilterHelper.GetOrdersByKnapSackAlgorithm(filteredOrders.ToList(), maxCountOfCellsOnSegment, availableCells);
            if(ordersToFill.Count == 0)
            {
                return startingProteins;
            }
            var proteinsOfOrders = filteredOrders.ToDictionary(a => a.Key, a => a.ToList());
            // Chosen orders are appended in StartDate order to the same Proteins list that was
            // passed in, each order adding the amount given by PlacingProteinAmount.
            ordersToFill.OrderBy(o => o.StartDate).Each(r => startingProteins.Proteins.AddRange(proteinsOfOrders[r].Take(PlatenFilterHelper.PlacingProteinAmount(proteinsOfOrders[r].Count,availableCells))));
            return startingProteins;
        }

        private Dictionary<Platen, SelectedProteins> PlatenFiltering(KeyValuePair<string, Order> nextOrder)
        {
            var platens = State.GrillPanel.Platens.Values;
            var cookingMethod = State.GrillPanel.CookingMethods;
            // Platens are first narrowed by cooking method and protein type, then given protein
            // groups. They are then filtered by matching cooking time and by platen use, in that
            // order.
            var sortedAndFilteredByCookingTimePlatens = PlatenFilterHelper.SortAndFilterPlatens(platens, cookingMethod, nextOrder.Key)?.ToList();
            if (sortedAndFilteredByCookingTimePlatens.IsNullOrEmpty())
            {
                return new Dictionary<Platen, SelectedProteins>();
            }
            var sortedPlatens = CalculateCookingGroups(sortedAndFilteredByCookingTimePlatens, nextOrder);
            if (!sortedPlatens.Any())
            {
                return sortedPlatens;
            }
            var sameCookingTimeOnPlatenFilter = PlatenFilterHelper.FilterBySameCookingTime(sortedPlatens);
            if (!sortedPlatens.Any())
            {
                return sameCookingTimeOnPlatenFilter;
            }
            return PlatenFilterHelper.FilterByUsedPlaten(sameCookingTimeOnPlatenFilter);
        }

        /// <summary>
        /// Takes the first entry of the filtered map. The caller only calls this when the map is
        /// not empty.
        /// </summary>
        private KeyValuePair<Platen, SelectedProteins> PlatenSelection(Dictionary<Platen, SelectedProteins> platens)
        {
            return platens.FirstOrDefault();
        }

        /// <summary>
        /// Every order that supplies proteins to the group becomes prioritized. So does every other
        /// order whose StartDate lies strictly between the earliest StartDate in Orders and the
        /// latest StartDate among orders already on the platen's cells or in the group. For
        /// StartDates 1 to 5, with an order at 4 on the platen, orders 2 and 3 are added.
        /// </summary>
        private void AddOrdersWhichWasSplitAndSkippedToPrioritizedOrders(
            KeyValuePair<Platen, SelectedProteins> nextOrder)
        {
            var ordersInSkipAlgorithm = nextOrder.Value.Proteins.Select(p => p.OrderKey).Distinct().Select(p => State.FindOrder(p)).ToList();
            AddOrderToPrioritizedOrders(ordersInSkipAlgorithm);
            var gripPanelOrders = nextOrder.Key.Cells.Select(c => c.Protein?.OrderKey).Where(o => o!= null).Distinct().Select(o => State.FindOrder(o)).Concat(ordersInSkipAlgorithm).ToList();
            var minOrder = Orders.Min(o => o.StartDate);
            var maxOrder = gripPanelOrders.Max(o => o.StartDate);
            var ordersBetweenGrillPanelOrderLimits = Orders.Where(o => !PrioritizedOrders.Contains(o)).Where(o => o.StartDate > minOrder).Where(o => o.StartDate < maxOrder).ToList();
            AddOrderToPrioritizedOrders(ordersBetweenGrillPanelOrderLimits);
        }

        /// <summary>
        /// Proteins are placed one at a time. If one fails, those placed before it stay on the
        /// platen when the exception is thrown.
        /// </summary>
        private void PlaceProtein(KeyValuePair<Platen, SelectedProteins> selectedGroup)
        {
            selectedGroup.Value.Proteins.Each(a =>
            {
                if (!selectedGroup.Key.TryFillNextCellAutomatically(a))
                {
                    throw new InvalidOperationException("Protein was selected to be placed, but could not be placed.");
                }
            });
        }
    }
}
