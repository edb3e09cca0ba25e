/*
 * Holds back items of an order that is already in production until their preparation should start,
 * so that they finish near the order's highest time. For each unrouted item, the release point is
 * the current highest time minus the item's prep time, counted in seconds from production start.
 * Items that are not yet due are filtered together with their children, but only when nothing else
 * in the request would be routed. In that case a refresh of the order is scheduled for the
 * earliest positive release point. The rule acts only on orders whose stored model shows
 * production started and a positive current highest time.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts;
using OrdersDb = ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Plugin.SmartRouting.Scheduling;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class FilterItemsBasedOnHighestTime : BeforeRouteRuleBase
    {
        /// <summary>
        /// Not imported, so it stays the system clock set in the constructor unless assigned
        /// directly. Run measures elapsed time with it.
        /// </summary>
        public IClock Clock { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IProductHelper ProductHelper { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public IOrderScheduler OrderScheduler { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public Config Config { get; set; }

        /// <summary>
        /// These defaults let the rule run without composition: the EmptyDumper instance and the
        /// system clock. An imported Dumper replaces the default after construction.
        /// </summary>
        public FilterItemsBasedOnHighestTime()
        {
            Dumper = EmptyDumper.Instance;
            Clock = SystemClock.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsProductionRequest())
                return false;

            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);

            if (orderModel == null)
                return false;

            // Requests bound for the configured UHC alert queue are left alone.
            if (request.Destination == Config.UhcAlertQueue.Value)
                return false;

            // Only the main order is handled; any positive sub-order id skips the rule.
            if (request.Order.SubOrderId > 0)
                return false;

            // Voiding is tested on TrackSaleStatus flags, so either voided flag being set stops
            // the rule.
            var isVoided = request.Order.TrackSaleStatus.HasFlag(OrdersDb.Objects.SaleStatus.VoidedAsSold) || request.Order.TrackSaleStatus.HasFlag(OrdersDb.Objects.SaleStatus.VoidedAsCreated);
            // If CurrentHighestTime were zero, every release point would be zero or less and
            // nothing could be held.
            return orderModel.ProductionHasStarted && 
                  !orderModel.ShouldResetLanrarel && 
                  orderModel.CurrentHighestTime > 0 && 
                  !isVoided;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            // Whole seconds since production started; the cast drops any fraction.
            int elapsedSeconds = (int)(Clock.UtcNow - orderModel.ProductionStartTime.Value).TotalSeconds;
            List<string> alreadyRoutedItems = request.GetAlreadyRoutedItems();
            List<Item> filteredItems = new List<Item>();

            // The helper is given the already-routed item list, and items with zero or negative
            // quantity are dropped.
            List<Item> itemsForFiltering = ItemsHelper.GetItemsForFiltering(request.Order.Items, alreadyRoutedItems)
                                                      .Where(a => a.MultipliedQuantity > 0)
                                                      .ToList();
            int currentHighestTime = orderModel.CurrentHighestTime;
            itemsForFiltering.Each(itemForFiltering => {
                // An item is due once the highest time minus its prep time is at most the elapsed
                // time. Example: with highest 300 and prep 120 the release point is 180, so at 200
                // s elapsed the item is routed and at 100 s it is held.
                if (currentHighestTime - ItemsHelper.GetDressPrepTime(itemForFiltering.Code, 
                                                                      request.Order.PodType, 
                                                                      orderModel.PosSourceComputedFromOrderKey, 
                                                                      currentHighestTime) <= elapsedSeconds)
                    return;

                filteredItems.Add(itemForFiltering);

                // The item's node is found in the tree by index, so its children with a
                // non-negative index are held with it.
                Item parent = request.Order.ItemsTree.Recursive().FirstOrDefault(item => item.Index == itemForFiltering.Index);
                if (parent != null) {
                    parent.Children.Where(child => child.Index >= 0).Each(item => filteredItems.Add(item));
                }
            });
            // Filters placed on the response by earlier rules count toward the check below.
            var filteredIndexes = filteredItems.Select(a => a.Index)
                                               .Concat(response.ItemFilters.GetIndexes())
                                               .ToList();
            // Holding happens only if every candidate is held or already filtered. If any item is
            // due, this block adds no filters and the held items route with the rest.
            if (filteredIndexes.Count > 0 && itemsForFiltering.Select(a => a.Index).All(a => filteredIndexes.Contains(a))) {
                int minReleaseTime = int.MaxValue;
                filteredItems.Each(itemForFiltering => {
                    int releaseTime = currentHighestTime - ItemsHelper.GetDressPrepTime(itemForFiltering.Code, request.Order.PodType, orderModel.PosSourceComputedFromOrderKey, currentHighestTime);
                    // Only positive release points compete for the earliest refresh.
                    if (releaseTime > 0 && releaseTime < minReleaseTime) {
                        minReleaseTime = releaseTime;
                    }
                    response.ItemFilters.Add(itemForFiltering.Index, true);

                    Item parent = request.Order.ItemsTree.Recursive().FirstOrDefault(item => item.Index == itemForFiltering.Index);
                    if (parent != null) {
                       parent.Children.Where(child => child.Index >= 0).Each(item => response.ItemFilters.Add(item.Index, true));
                    }

                    // Logged for each held item with its own release time, which can differ from
                    // the scheduled minimum.
                    Dumper.EndEvent(request.Order.OrderKey, 0, null, "Order {0} will be refreshed in {1} seconds".Fmt(request.Order.OrderKey, releaseTime));
                });

                // A zero or negative release time means the item is due now and is not counted;
                // when no item is held by this rule, no refresh is scheduled.
                if (minReleaseTime > 0 && minReleaseTime < int.MaxValue) {
                    Dumper.StartEvent(request.Order.OrderKey, 0, "ScheduleRefresh", new {
                        Order = orderModel, ReleaseTime = minReleaseTime
                    });
                    OrderScheduler.ScheduleRefresh(orderModel, minReleaseTime, scheduleBeforeStart: false);
                }
            }

            // Runs whether or not anything was held. Value meals or choices whose children are all
            // filtered become filtered too, based on every index filtered so far.
            ItemsHelper.GetValueMealOrChoiceWithAllChildrenFiltered(request.Order.ItemsTree, response.ItemFilters.GetIndexes()).Each(a => response.ItemFilters.Add(a, true));

            return true;
        }
    }
}
