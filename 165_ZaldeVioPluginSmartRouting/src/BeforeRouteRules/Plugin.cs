/*
 * Five before-route rules are exported through MEF as IBeforeRouteRule, and each pairs a ShouldRun
 * gate with a Run that edits the hook response: item filters, production status, routed areas and
 * parameters. Most rules load the order model from IModelRepository by OrderKey and decide from
 * its flags. Some rules also write to that model: ServedInProduction, HasAppliedProteinAdjustments
 * and the protein cook times. These writes are visible to the rules' own ShouldRun checks on later
 * requests for the same order. SendUhcItemsToUhcAlertMonitor writes HasUhcProducts into the
 * response parameters on store requests, and its ShouldRun reads the same value from request
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.SmartRouting.LanrarelAlertHandlers;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Plugin.SmartRouting.Scheduling;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// Acts only on orders already routed to DraviDex whose model is marked WasLanrarelStopped,
    /// reshaping item visibility and production status for each destination.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class ModifyLanrarelStoppedOrder : BeforeRouteRuleBase
    {
        [Import] public IModelRepository ModelRepository { get; set; }
        [Import] public IProductHelper ProductHelper { get; set; }
        [Import] public IOrderScheduler OrderScheduler { get; set; }
        [Import] public Config Config { get; set; }
        [Import] public IItemsHelper ItemsHelper { get; set; }
        [Import] public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            // The routing check runs before the repository lookup, so orders not yet routed never
            // touch the model store.
            if (!request.Parameters.IsAlreadyRoutedToDraviDex())
            {
                return false;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            return order != null && order.WasLanrarelStopped;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // Dress requests get no item filters; only a sub-order (non-zero SubOrderId) not yet
            // flagged ServedInProduction is moved to that status.
            if (MonitorRequestHelper.IsLanrarelDressRequest(request.Destination))
            {
                if (request.Order.SubOrderId != 0 && !request.Order.TrackProductionStatus.HasFlag(ProductionOrderStatus.ServedInProduction))
                {
                    response.ProductionStatus = ProductionOrderStatus.ServedInProduction;
                }

                return true;
            }

            // Every Lanrarel item is first added as unfiltered, and the next statement adds
            // filtering entries for some of those same indexes.
            request.Order.Items.ForEach(item =>
            {
                if (ItemsHelper.IsLanrarelProduct(item.Code))
                {
                    response.ItemFilters.Add(item.Index, shouldFilter: false);
                }
            });

            // Matching is by product code, not by index: a Lanrarel code missing from the
            // already-routed list filters every index carrying that code, e.g. code 100 at indexes
            // 2 and 5 gives two filter entries. Except also collapses duplicate codes, so
            // GetIndexes runs once per code.
            request.Order.Items
                .Where(item => ItemsHelper.IsLanrarelProduct(item.Code))
                .Select(item => item.Code)
                .Except(request
                    .GetAlreadyRoutedItems()
                    .ToInt()
                )
                .Each(item => request.Order.Items.GetIndexes(item).Each(index => response.ItemFilters.Add(index, shouldFilter: true)));
            // Production requests keep only the filters above and leave the status untouched.
            if (request.IsProductionRequest())
            {
                return true;
            }

            // Only the top-level ItemsTree entries are passed to HasRegularProduct. An order with
            // a regular product is pulled back from SendingToLanrarelProduction to NotSet. An
            // order with none is marked ServedInProduction unless it already carries that flag.
            if (request.Order.ItemsTree.Any(ItemsHelper.HasRegularProduct))
            {
                if (request.Order.ProductionStatus == ProductionOrderStatus.SendingToLanrarelProduction)
                {
                    response.ProductionStatus = ProductionOrderStatus.NotSet;
                }
            }
            else if (!request.Order.TrackProductionStatus.HasFlag(ProductionOrderStatus.ServedInProduction)) 
            {
                response.ProductionStatus = ProductionOrderStatus.ServedInProduction;
            }            

            return true;
        }
    }

    [Export(typeof(IBeforeRouteRule))]
    public class SendUhcItemsToUhcAlertMonitor : BeforeRouteRuleBase
    {
        [Import] public IModelRepository ModelRepository { get; set; }
        [Import] public Config Config { get; set; }
        [Import] public IDumper Dumper { get; set; }
        [Import] public IProductHelper ProductHelper { get; set; }
        [Import] public IOrderScheduler OrderScheduler { get; set; }
        [Import] public IItemsHelper ItemsHelper { get; set; }
        /// <summary>
        /// Clock carries no Import attribute, so it keeps the constructor's SystemClock unless set
        /// directly; it supplies the current time for the elapsed-seconds check in Run.
        /// </summary>
        public IClock Clock { get; set; }

        public SendUhcItemsToUhcAlertMonitor()
        {
            // Dumper defaults to the empty instance so that Run can call it even when the import
            // is not satisfied.
            Dumper = EmptyDumper.Instance;
            Clock = SystemClock.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (request.IsExpoRequest() || string.IsNullOrWhiteSpace(Config.UhcAlertQueue.Value))
            {
                return false;
            }

            // The value is treated as a three-state flag: false means no UHC products, true means
            // the store request found some, and neither means it was never decided.
            var hasUhcProducts = request.Parameters.GetHasUhcProducts();
            // A store request that already has the flag set to true is skipped, so the store-side
            // decision in Run is made only while the flag is undecided.
            if (hasUhcProducts == false || (request.IsStoreRequest() && hasUhcProducts == true))
            {
                return false;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);

            // An order without a model is left alone, as Run reads the model.
            if (order == null || (request.IsProductionRequest() && request.Destination != Config.UhcAlertQueue.Value && order.ServedInProduction))
            {
                return false;
            }

            // A decided true flag is enough for non-store requests; an undecided flag runs only if
            // a Lanrarel product appears anywhere in the recursive tree.
            if (hasUhcProducts == true)
            {
                return true;
            }

            var hasLanrarelItem = request
                .Order
                .ItemsTree.Recursive()
                .Any(a => ItemsHelper.IsLanrarelProduct(a.Code));

            return order != null && hasLanrarelItem;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            // The cut-off is the largest dress prep time over all items with positive multiplied
            // quantity, using the model's pos source and current highest time.
            var highestDress = request.Order.ItemsTree.Recursive()
                .Where(item => item.MultipliedQuantity > 0)
                .Max(item => ItemsHelper.GetDressPrepTime(item.Code, request.Order.PodType, orderModel.PosSourceComputedFromOrderKey, orderModel.CurrentHighestTime));

            // An eligible item stays only if it cooks longer than that cut-off and has a real
            // index, e.g. with a cut-off of 120 an item cooking 180 is kept and one cooking 90 is
            // dropped.
            var uhcItems = GetUhcEligibleItems(request.Order.ItemsTree)
                .Where(item => ProductHelper.GetCookTime(item.Code) > highestDress && item.Index >= 0)
                .Select(a => a.Index)
                .ToList();

            // On the store request the flag is stored and the alert queue is added as a routed
            // area only when at least one item qualifies.
            if (request.IsStoreRequest())
            {
                response.Parameters.SetHasUhcProducts(uhcItems.Count > 0);

                if (uhcItems.Count > 0)
                {
                    response.RoutedAreas.Add(Config.UhcAlertQueue.Value);
                }

                response.Log = @"Defined UHC Alert Monitor: {0}".Fmt(Config.UhcAlertQueue.Value);

                return true;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            if (request.Destination != Config.UhcAlertQueue.Value)
            {
                // True when some qualifying index has no entry in the filters built so far for
                // this response. Together with ReadyForServing and no ServedInProduction flag,
                // this marks the model served and schedules an immediate refresh.
                var dressDisplayedAlready = uhcItems.Any(index => response.ItemFilters.All(a => a.Index != index));
                var servedInProduction = request.Order.TrackProductionStatus.HasFlag(ProductionOrderStatus.ServedInProduction);
                var readyForServing = request.Order.ProductionStatus == ProductionOrderStatus.ReadyForServing;
                if (dressDisplayedAlready && readyForServing && !servedInProduction)
                {
                    order.ServedInProduction = true;
                    OrderScheduler.ScheduleRefresh(order, 0, scheduleBeforeStart: false);
                }

                return true;
            }

            // Each qualifying item is held back until its reseat time, HighestLanrarelTime minus
            // its cook time. With 300 and 180 the reseat time is 120: at 50 elapsed seconds the
            // item is hidden and a refresh is scheduled 120 seconds out, and at 130 it is shown.
            if (order.ProductionStartTime != null)
            {
                // The cast truncates fractional seconds, so the comparison below works in whole
                // seconds.
                var elapsedSeconds = (int)(Clock.UtcNow - order.ProductionStartTime.Value).TotalSeconds;
                request.Order.Items.Where(a => uhcItems.Contains(a.Index)).Each(a =>
                {
                    var reseatTime = order.HighestLanrarelTime - ProductHelper.GetCookTime(a.Code);
                    if (reseatTime > elapsedSeconds)
                    {
                        response.ItemFilters.Add(a.Index, shouldFilter: true);
                        Dumper.StartEvent(request.Order.OrderKey, 0, "ScheduleRefresh", new { order, refreshIn = reseatTime });
                        OrderScheduler.ScheduleRefresh(order, reseatTime, scheduleBeforeStart: false);
                        Dumper.EndEvent(request.Order.OrderKey, 0, null, "Order {0} will be refreshed in {1} seconds".Fmt(request.Order.OrderKey, reseatTime));
                    }
                });
            }

            // When ShouldResetLanrarel is set, every indexed item is hidden on the alert queue.
            // Otherwise only items that are not eligible are hidden, and a value meal or choice
            // stays visible if any child is eligible.
            request
            .Order
            .ItemsTree
            .Recursive()
            .Where(item => item.Index >= 0)
            .Where(item => !order.ShouldResetLanrarel
                ? ProductHelper.IsValueMealOrChoice(item.Code)
                    ? item.Children.All(child => !uhcItems.Contains(child.Index))
                    : !uhcItems.Contains(item.Index)
                : true).Each(item => response.ItemFilters.Add(item.Index, shouldFilter: true));


            // The alert queue's production status follows the model's ServedInProduction flag,
            // which the non-alert branch above may have set.
            response.ProductionStatus = order.ServedInProduction ? ProductionOrderStatus.ReadyForServing : ProductionOrderStatus.NotSet;
            return true;
        }

        /// <summary>
        /// Value meals and choices are not yielded themselves; the method recurses into their
        /// children. Any other item is yielded when its cook time is positive and it is not a
        /// Lanrarel product. Children of such items are not visited.
        /// </summary>
        private IEnumerable<Item> GetUhcEligibleItems(IList<Item> items)
        {
            foreach (var item in items)
            {
                if (ProductHelper.IsValueMealOrChoice(item.Code))
                {
                    foreach (var itemChild in GetUhcEligibleItems(item.Children))
                    {
                        yield return itemChild;
                    }
                }
                else if (ProductHelper.GetCookTime(item.Code) > 0 && !ItemsHelper.IsLanrarelProduct(item.Code))
                {
                    yield return item;
                }
            }
        }

    }

    /// <summary>
    /// Skipped for DT pod types; on Lanrarel expo destinations it hands the order to the alert
    /// manager and leaves the response unchanged.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class UpdateLanrarelAlert : BeforeRouteRuleBase
    {
        [Import] public Config Config { get; set; }
        [Import] public ILanrarelAlertManager LanrarelAlertManager { get; set; }
        [Import] public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (request.IsPodTypeDt())
                return false;

            return MonitorRequestHelper.IsLanrarelExpoRequest(request.Destination);
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            LanrarelAlertManager.UpdateOrder(request.Order);

            return true;
        }
    }

    /// <summary>
    /// On expo requests, while ShowGrillOnExpo is off and the model is a Lanrarel order, the
    /// indexed children of Lanrarel products are hidden, but the products themselves are not.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class ShowDraviDexedItemsOnExpo : BeforeRouteRuleBase
    {
        [Import] public IModelRepository ModelRepository { get; set; }
        [Import] public IItemsHelper ItemsHelper { get; set; }
        [Import] public Config Config { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsExpoRequest() || Config.ShowGrillOnExpo.Value)
            {
                return false;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            return order != null && order.IsLanrarel;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            request
                .Order
                .ItemsTree
                .Recursive()
                .Where(a => ItemsHelper.IsLanrarelProduct(a.Code))
                .SelectMany(lanrarel => lanrarel.Children.Where(child => child.Index >= 0))
                .Each(grill => response.ItemFilters.Add(grill.Index, shouldFilter: true));

            return true;
        }
    }

    /// <summary>
    /// Applies configured protein cook-time adjustments once per order, on the store request, and
    /// only for models that contain a DraviDex item.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class ApplyProteinTimeAdjustments : BeforeRouteRuleBase
    {
        [Import] public IModelRepository ModelRepository { get; set; }
        [Import] public IGalleDorConfigHelper GalleDorConfigHelper { get; set; }
        [Import] public IDumper Dumper { get; set; }

        public ApplyProteinTimeAdjustments()
        {
            Dumper = EmptyDumper.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest())
            {
                return false;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            return order != null && order.HasDraviDexItem && !order.HasAppliedProteinAdjustments;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            Dumper.StartEvent(order.OrderKey, 0, "UpdateProteinCookTime", order.ProteinList);
            // The value is captured before the adjustments so the log can report whether
            // HighestLanrarelTime changed.
            var originalTime = order.HighestLanrarelTime;
            order.ProteinList.ForEach(protein =>
            {
                // The lowest-time configuration is looked up per protein by monitor side, code and
                // protein type.
                var configuration = GalleDorConfigHelper.GetLowestTimeProteinConfiguration(protein.MonitorSide, protein.Code, protein.ProteinType);
                // A missing configuration or a zero adjustment is skipped as a no-op.
                if (configuration == null || configuration.Adjustment == 0)
                {
                    return;
                }

                order.UpdateProteinCookTime(protein.Code, configuration.Adjustment);
            });
            Dumper.EndEvent(order.OrderKey, 0, order.ProteinList, originalTime != order.HighestLanrarelTime ? "highestLanrarelTime changed from {0} to {1}".Fmt(originalTime, order.HighestLanrarelTime) : "highestLanrarelTime not changed");
            // The flag is set only after the loop finishes, so ShouldRun rejects any later store
            // request for this order; if an update throws, the flag stays unset.
            order.HasAppliedProteinAdjustments = true;
            return true;
        }
    }
}
