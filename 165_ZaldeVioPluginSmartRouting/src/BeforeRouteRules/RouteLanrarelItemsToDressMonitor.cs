/*
 * A before-route rule for orders the repository marks as Lanrarel. On store requests it adds the
 * configured dress queue. On production requests aimed at the dress monitor, it splits the order's
 * Lanrarel items into dress groups and hands out sub-order ids to them, or it only sets a
 * production status for global-serve requests. The groups are cached on the repository's
 * OrderModel, so later requests for the same order reuse them. The last sub-order id and the
 * group-to-sub-order mapping are kept in the request and response Parameters. Requests for the
 * main order (SubOrderId 0) allocate sub-orders, and later sub-order requests read that mapping
 * back to filter their items and build alerts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Plugin.SmartRouting.Scheduling;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// Exported through MEF as an IBeforeRouteRule, and the container fills the [Import] properties
    /// on the instance.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class RouteLanrarelItemsToDressMonitor : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IProductHelper ProductHelper { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public IOrderScheduler OrderScheduler { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IGlobalServeHelper GlobalServeHelper { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        /// <summary>
        /// Not imported, so it keeps the SystemClock set in the constructor unless assigned; it
        /// drives every elapsed-time calculation below.
        /// </summary>
        public IClock Clock { get; set; }

        public RouteLanrarelItemsToDressMonitor()
        {
            Clock = SystemClock.Instance;
            // Placeholder logger until the container supplies the imported one.
            Logger = EmptyLogger.Instance;
        }

        /// <summary>
        /// The cheap checks on request kind and dress configuration come before the repository
        /// lookup. The rule applies only to orders that exist and are flagged IsLanrarel.
        /// </summary>
        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest() && !request.IsProductionRequest())
            {
                return false;
            }

            if (!MonitorRequestHelper.IsLanrarelDressConfigured)
            {
                return false;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            if (order == null || !order.IsLanrarel)
            {
                return false;
            }

            return true;
        }

        public override bool Run(
            BeforeRouteHookRequest request,
            BeforeRouteHookResponse response)
        {
            if (request.IsStoreRequest())
            {
                // Store requests only gain the dress queue as a routed area, and none of the
                // grouping below runs for them.
                response.RoutedAreas.Add(Config.LanrarelDressQueue.Value);
                return true;
            }

            // Production requests for any other destination pass through unchanged.
            if (!MonitorRequestHelper.IsLanrarelDressRequest(request.Destination))
            {
                return true;
            }

            // ShouldRun already required this lookup to return a Lanrarel order.
            var order = ModelRepository.GetOrder(request.Order.OrderKey);

            var globalServeOriginatorData = request.Parameters.GetGlobalServeOriginatorData();
            // Global-serve requests never get dress groups; only a production status is chosen.
            // For example, a ready order on sub-order 3 that is not delivered early, with
            // acceptance enabled, is recalled. When it is delivered early, it falls through to
            // NoLanrarelAction.
            if (globalServeOriginatorData != null)
            {
                var isGlobalServeOnDeliverEarly = GlobalServeHelper.IsGlobalServeOnDeliverEarly(Config.LanrarelExpoQueue.Value, order, globalServeOriginatorData);
                var acceptGlobalServeOnDressMonitor = Config.AcceptGlobalServeOnDressMonitor.Value;
                if (!isGlobalServeOnDeliverEarly &&
                    acceptGlobalServeOnDressMonitor &&
                    request.Order.SubOrderId > 0 &&
                    order.LanrarelOrderReady)
                {
                    response.ProductionStatus = ProductionOrderStatus.RecallLanrarel;
                    return false;
                }

                if (isGlobalServeOnDeliverEarly || !order.LanrarelOrderReady)
                {
                    // An existing disable or recall status is kept rather than overwritten with
                    // NoLanrarelAction.
                    if (request.Order.ProductionStatus != ProductionOrderStatus.DisableLanrarelBeforeProduction &&
                        request.Order.ProductionStatus != ProductionOrderStatus.RecallLanrarel)
                    {
                        response.ProductionStatus = ProductionOrderStatus.NoLanrarelAction;
                    }
                }

                return false;
            }

            var isSubOrderAlreadyRouted = request.Parameters.IsSubOrderAlreadyRoutedTo(request.Order.SubOrderId, request.Destination);
            // A sub-order not yet routed to this destination is aborted once the order has been
            // stopped. A sub-order that was already routed here continues.
            if (request.Order.SubOrderId != 0 && !isSubOrderAlreadyRouted && order.WasLanrarelStopped)
            {
                response.Abort = true;
                return false;
            }

            // Each group collects the indexes of tree items whose code, cook time and recomputed
            // release time all match its key. The release time uses the order's current values, so
            // a cached group whose times no longer match gets an empty index list.
            var groups = GetOrCreateLanrarelDressGroups(request, order).Select(dressGroup => new LanrarelDressGroupWithItems
            {
                LanrarelCookTime = dressGroup.LanrarelCookTime,
                LanrarelDressReleaseTime = dressGroup.LanrarelDressReleaseTime,
                LanrarelProductCode = dressGroup.LanrarelProductCode,
                RouteBeforeProductionStart = dressGroup.RouteBeforeProductionStart,
                ItemIndexes = request.Order.ItemsTree.Recursive().Where(item =>
                    dressGroup.LanrarelProductCode == item.Code &&
                    dressGroup.LanrarelCookTime == ItemsHelper.CalculateCookTime(item) &&
                    dressGroup.LanrarelDressReleaseTime == ItemsHelper.CalculateLanrarelDressReleaseTime(
                        item.Code,
                        order.HighestLanrarelTime,
                        request.Order.PodType,
                        order.PosSourceComputedFromOrderKey,
                        order.CurrentHighestTime)).Select(a => a.Index).ToList()
            }).ToList();

            if (request.Order.SubOrderId == 0)
            {
                // While a reset is pending before production starts, no sub-orders are allocated,
                // but the item filters below are still set.
                if (!(order.ShouldResetLanrarel && !order.ProductionHasStarted))
                {
                    ProcessMainOrderToLanrarelDress(request, response, groups);
                }

                // tell OE that it should not be pulled twice
                request.Order.Items.ForEach(item => response.ItemFilters.Add(item.Index, true));
                return false;
            }

            // Sub-order requests only shape their own content, and every production path returns
            // false.
            ProcessOrderCellForLanrarelDress(request, response, groups);

            return false;
        }

        /// <summary>
        /// Groups are built once per order and stored on it, so an empty list is cached too. Only
        /// items with positive multiplied quantity and a Lanrarel product code count. Items sharing
        /// cook time, release time, code and route-before-production flag form one group. Sorting
        /// puts the earliest release time first, which ProcessMainOrderToLanrarelDress relies on;
        /// for example, release 0 with cook 90 comes before release 30 with cook 60.
        /// </summary>
        private List<LanrarelDressGroup> GetOrCreateLanrarelDressGroups(BeforeRouteHookRequest request, OrderModel order)
        {
            if (order.LanrarelDressGroups != null)
            {
                return order.LanrarelDressGroups;
            }

            // Read once so that every item is evaluated against the same highest time.
            var currentHighestTime = order.CurrentHighestTime;
            List<LanrarelDressGroup> groups = request.Order.ItemsTree.Recursive().Where(lanrarel =>
            {
                return lanrarel.MultipliedQuantity > 0 && ItemsHelper.IsLanrarelProduct(lanrarel.Code);
            })
            .Select(lanrarel => new { lanrarel, cookTime = ItemsHelper.CalculateCookTime(lanrarel) })
            .Select(withCookTime => new
            {
                withCookTime,
                releaseTime = ItemsHelper.CalculateLanrarelDressReleaseTime(withCookTime.lanrarel.Code, order.HighestLanrarelTime, request.Order.PodType, order.PosSourceComputedFromOrderKey, currentHighestTime)
            })
            .Select(withReleaseTime => new
            {
                withReleaseTime,
                routeBeforeProductionStart = ItemsHelper.CheckIfLanrarelDressCanBeRoutedBeforeProductionStart(
                    withReleaseTime.withCookTime.lanrarel.Code, request.Order.PodType, order.PosSourceComputedFromOrderKey, currentHighestTime)
            })
            .GroupBy(a => new
            {
                CookTime = a.withReleaseTime.withCookTime.cookTime,
                ReleaseTime = a.withReleaseTime.releaseTime,
                ProductCode = a.withReleaseTime.withCookTime.lanrarel.Code,
                RouteBeforeProductionStart = a.routeBeforeProductionStart
            }, a => a.withReleaseTime.withCookTime.lanrarel)
            .OrderBy(g => g.Key.ReleaseTime)
            .ThenBy(g => g.Key.CookTime)
            .ThenBy(g => g.Key.ProductCode)
            .Select(g => new LanrarelDressGroup
            {
                LanrarelCookTime = g.Key.CookTime,
                LanrarelDressReleaseTime = g.Key.ReleaseTime,
                LanrarelProductCode = g.Key.ProductCode,
                RouteBeforeProductionStart = g.Key.RouteBeforeProductionStart
            }).ToList();

            // Storing the list makes later requests and sub-orders see the same groups in the same
            // order.
            order.LanrarelDressGroups = groups;

            return groups;
        }

        /// <summary>
        /// Maps the sub-order id back to the group key stored by ProcessMainOrderToLanrarelDress.
        /// If no key is stored or no group matches, the response is left unchanged.
        /// </summary>
        private void ProcessOrderCellForLanrarelDress(
            BeforeRouteHookRequest request,
            BeforeRouteHookResponse response,
            List<LanrarelDressGroupWithItems> groups)
        {
            int cookTime, releaseTime, productCode;
            var subOrderId = request.Order.SubOrderId;
            if (request.Parameters.GetLanrarelDressGroupForSubOrderId(subOrderId, out cookTime, out releaseTime, out productCode))
            {
                var group = groups.FirstOrDefault(g => g.LanrarelCookTime == cookTime && g.LanrarelDressReleaseTime == releaseTime && g.LanrarelProductCode == productCode);
                if (group != null)
                {
                    var order = ModelRepository.GetOrder(request.Order.OrderKey);

                    // On reset, the mapping is set to -1. Because ProcessMainOrderToLanrarelDress
                    // treats only values of 0 or more as assigned, the group gets a fresh
                    // sub-order on a later main-order request.
                    if (order.ShouldResetLanrarel)
                    {
                        if (request.Order.ProductionStatus != ProductionOrderStatus.RecallLanrarel &&
                            request.Order.ProductionStatus != ProductionOrderStatus.DisableLanrarelBeforeProduction)
                        {
                            response.ProductionStatus = ProductionOrderStatus.DisableLanrarelBeforeProduction;
                        }

                        response.Parameters.SetLanrarelDressSubOrderId(cookTime, releaseTime, productCode, -1);
                    }

                    // The count before filtering shows whether this call added any filters.
                    var itemFiltersCount = response.ItemFilters.Count;
                    FilterItemsNotInIndexes(request.Order.ItemsTree, response, group.ItemIndexes);

                    if (!order.DressHasStarted)
                    {
                        // The release time is stamped when nothing is filtered at all or this call
                        // filtered something. For example, 0 filters before and 2 after stamps it,
                        // while 3 before and 3 after does not.
                        if (!response.ItemFilters.Any() || itemFiltersCount != response.ItemFilters.Count)
                        {
                            order.DressReleaseTime = DateTime.UtcNow;
                        }
                    }

                    // Sides are computed only when the order has proteins.
                    if (order.ProteinList.Count > 0)
                    {
                        response.Parameters.SetDraviDexSide(DetermineDraviDexSides(group, order));
                    }

                    response.LanrarelDressAlerts = DetermineLanrarelDressAlerts(group, order, request);
                }
            }
        }

        private void ProcessMainOrderToLanrarelDress(
            BeforeRouteHookRequest request,
            BeforeRouteHookResponse response,
            List<LanrarelDressGroupWithItems> groups)
        {
            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            // Once production has started, a pending reset stops any new allocation.
            if (order.ProductionHasStarted && order.ShouldResetLanrarel)
            {
                return;
            }

            // Seconds since the trigger event: the first highest-cooktime protein start under
            // "FIRST_PROTEIN_STARTED", otherwise production start, and 0 if that event has not
            // happened. For example, production that started 45.7 s ago gives 45.
            var currentOrderTime = Config.TriggerDressMonitorRouting.Value == "FIRST_PROTEIN_STARTED"
                ? order.FirstHighestCooktimeProteinStartTimeIsSet
                    ? Convert.ToInt32(Math.Floor(Clock.UtcNow.Subtract(order.FirstHighestCooktimeProteinStartTime.Value).TotalSeconds))
                    : 0
                : order.ProductionHasStarted ? (int)(Clock.UtcNow - order.ProductionStartTime.Value).TotalSeconds : 0;

            // The first group has the earliest release time because of the sort in
            // GetOrCreateLanrarelDressGroups.
            var firstGroup = groups.First();
            // If even the earliest group is not due, the order waits. For example, release 60 at
            // time 20 schedules a refresh at 60 and aborts, so no group gets a sub-order now.
            if (firstGroup.LanrarelDressReleaseTime > currentOrderTime)
            {
                OrderScheduler.ScheduleRefresh(order, firstGroup.LanrarelDressReleaseTime, Config.TriggerDressMonitorRouting.Value == "FIRST_PROTEIN_STARTED" ? ScheduleTrigger.FirstHighestCookingTimeProteinStarted : ScheduleTrigger.ProductionHasStarted);
                response.Abort = true;
                return;
            }

            // Ids continue from the last one stored, so they stay unique across requests.
            var lastSubOrderId = request.Parameters.GetLastSubOrderId();

            foreach (var group in groups)
            {
                // Groups already holding a sub-order id are skipped; the -1 written on reset
                // counts as unassigned.
                if (request.Parameters.GetLanrarelDressSubOrderId(group.LanrarelCookTime, group.LanrarelDressReleaseTime, group.LanrarelProductCode) >= 0)
                {
                    continue;
                }

                // Groups allowed to route before production start skip all timing checks and get a
                // sub-order at once.
                if (!group.RouteBeforeProductionStart)
                {
                    // Groups released immediately still wait until production or the first protein
                    // has started. This check reads the protein start time whatever the trigger
                    // config.
                    if (group.LanrarelDressReleaseTime <= 0)
                    {
                        if (!order.ProductionHasStarted)
                        {
                            if (!order.FirstHighestCooktimeProteinStartTime.HasValue)
                            {
                                continue;
                            }
                        }
                    }

                    // A group not yet due schedules its own refresh and is revisited then.
                    if (group.LanrarelDressReleaseTime > currentOrderTime)
                    {
                        OrderScheduler.ScheduleRefresh(order, group.LanrarelDressReleaseTime, group.RouteBeforeProductionStart);
                        continue;
                    }
                }

                // Consecutive ids: with last id 2 and two due groups, they get 3 and 4, and 4 is
                // stored as the last.
                var subOrderId = ++lastSubOrderId;
                response.SubOrderIds.Add(subOrderId);

                response.Parameters.SetLastSubOrderId(subOrderId);
                response.Parameters.SetLanrarelDressSubOrderId(group.LanrarelCookTime, group.LanrarelDressReleaseTime, group.LanrarelProductCode, subOrderId);
            }
        }

        /// <summary>
        /// Collects dress-monitor alerts for the group's items. Each alert starts extraTime
        /// earlier, clamped at 0, and ends at time plus display time; for example, time 30, extra
        /// 10 and display 20 give start 20 and end 50. Alerts are sorted by start.
        /// </summary>
        private IList<LanrarelDressAlert> DetermineLanrarelDressAlerts(LanrarelDressGroupWithItems lanrarelDressGroup, OrderModel order, BeforeRouteHookRequest request)
        {
            var onlyOnBump = Config.RemoveAlertOnlyOnBump.Value;
            var extraTime = Config.TimeToChangeAlridexCellColor.Value;
            var alerts = request.Order.Items
                .Where(item => lanrarelDressGroup.ItemIndexes.Contains(item.Index))
                .SelectMany(item => ProductHelper.GetSmartRoutingAlerts(item.Code)
                    .Where(alert => alert.Monitor == AlridexDestination.DressMonitor)
                    .Select(alert => new LanrarelDressAlert
                    {
                        MessageKey = alert.MsgKey,
                        StartDisplayTime = Math.Max(0, alert.Time - extraTime),
                        EndDisplayTime = alert.Time + alert.DisplayTime,
                        DisplayTime = alert.DisplayTime,
                        RemoveOnlyOnBump = onlyOnBump
                    }))
                .OrderBy(a => a.StartDisplayTime)
                .ToList();

            var utcNow = Clock.UtcNow;
            // Alert times count from the trigger event, unless the group routes before production
            // start and no reset quantity exists, in which case they count from the dress release.
            // A missing time falls back to now, which gives 0 elapsed.
            var orderStartTime = !lanrarelDressGroup.RouteBeforeProductionStart || order.LanrarelResetQty > 0
                ? 
                Config.TriggerDressMonitorRouting.Value == "FIRST_PROTEIN_STARTED" ?
                    order.FirstHighestCooktimeProteinStartTime ?? utcNow
                    : order.ProductionStartTime ?? utcNow
                : order.DressReleaseTime ?? utcNow;

            var performanceTimeInSeconds = (int) (utcNow - orderStartTime).TotalSeconds;

            foreach (var alert in alerts)
            {
                // Offsets are relative to the group's release. For example, release 60 with start
                // 20 gives 80; at 50 s elapsed, a refresh is scheduled at 80. Unless alerts are
                // removed only on bump, another refresh is scheduled one second after the end
                // (60+50+1=111).
                var startDisplayTime = alert.StartDisplayTime + lanrarelDressGroup.LanrarelDressReleaseTime;
                if (startDisplayTime > performanceTimeInSeconds)
                {
                    OrderScheduler.ScheduleRefresh(order, startDisplayTime, lanrarelDressGroup.RouteBeforeProductionStart);

                    if (!onlyOnBump)
                    {
                        var endDisplayTime = alert.EndDisplayTime + lanrarelDressGroup.LanrarelDressReleaseTime;
                        OrderScheduler.ScheduleRefresh(order, endDisplayTime + 1, lanrarelDressGroup.RouteBeforeProductionStart);
                    }
                }
            }

            // Future alerts are returned as well; the scheduled refreshes re-run routing when
            // their times arrive.
            return alerts;
        }

        private static string DetermineDraviDexSides(LanrarelDressGroupWithItems lanrarelDressGroup, OrderModel order)
        {
            // Proteins are matched to the group through Equals, so which proteins count depends on
            // how LanrarelDressGroup defines equality. The sides come out distinct, sorted and joined
            // with "/", for example "L/R".
            var proteins = order.ProteinList.Where(protein => protein.LanrarelDressGroup != null && protein.LanrarelDressGroup.Equals(lanrarelDressGroup));
            // Gives an empty string when no matching protein has a non-blank side.
            return string.Join("/", proteins.Where(a => !string.IsNullOrWhiteSpace(a.MonitorSide)).Select(a => a.MonitorSide).Distinct().OrderBy(a => a));
        }

        /// <summary>
        /// Adds a filter for each item outside the group. Negative indexes and group items are
        /// skipped, and a parent with a group item anywhere below it is kept. Only MealUj parents
        /// have their children filtered one by one; other such parents keep all their children. For
        /// example, a MealUj meal with children 5 and 6, where only 5 is in the group, keeps the
        /// meal and filters 6.
        /// </summary>
        private void FilterItemsNotInIndexes(IEnumerable<Item> items, BeforeRouteHookResponse response, List<int> indexes)
        {
            foreach (var item in items)
            {
                if (item.Index < 0 || indexes.Contains(item.Index))
                {
                    continue;
                }

                if (item.Children.Recursive().Any(a => indexes.Contains(a.Index)))
                {
                    if (ProductHelper.GetProductClass(item.Code) == ProductDbClass.MealUj)
                    {
                        FilterItemsNotInIndexes(item.Children, response, indexes);
                    }
                }
                else
                {
                    response.ItemFilters.Add(item.Index, true);
                }
            }
        }

        /// <summary>
        /// Pairs a dress group with the item indexes matched in Run, for use within a single
        /// request.
        /// </summary>
        private class LanrarelDressGroupWithItems : LanrarelDressGroup
        {
            public List<int> ItemIndexes { get; set; }
        }
    }
}
