/*
 * Exported before-route rule that decides how voided orders, and orders with non-positive item
 * quantities, are routed to each destination. ShouldRun skips store requests. It fires for void or
 * void-in-progress sales. It also fires when the order model has a DraviDex item or was
 * Lanrarel-stopped and at least one item has MultipliedQuantity <= 0. On the void path, Run adds
 * item filters for non-expo destinations. On expo destinations it either resets OnExpo status or
 * sets Abort, depending on the order model, pod type and the Lanrarel expo configuration. On the
 * non-void path it aborts when every unfiltered item is zero-quantity or a value meal or choice.
 */
namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.Configuration;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Plugin.SmartRouting.Dump;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Helpers;
    using ZaldeVio.Plugin.SmartRouting.Model;

    [Export(typeof(IBeforeRouteRule))]
    public class BlockRoutingOfVoidedOrdersOrItems : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }
        [Import]
        public IDumper Dumper { get; set; }
        [Import]
        public ILogger Logger { get; set; }
        [Import]
        public IProductHelper ProductHelper { get; set; }
        [Import]
        public Config Config { get; set; }
        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        /// <summary>
        /// Dumper and Logger start as empty instances, so calls to them do not hit null when no
        /// export is imported; MEF property imports assigned after construction replace them.
        /// </summary>
        public BlockRoutingOfVoidedOrdersOrItems()
        {
            this.Dumper = EmptyDumper.Instance;
            this.Logger = EmptyLogger.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (request.IsStoreRequest())
            {
                return false;
            }

            if (request.Order.SaleStatus == SaleStatus.Void ||
                request.Order.SaleStatus == SaleStatus.VoidInProgress)
            {
                return true;
            }

            // Non-void orders need a model; a null model means the rule does not run. Example: a
            // stopped Lanrarel order with items of quantity 2 and 0 runs, because one item is <=
            // 0.
            var order = this.ModelRepository.GetOrder(request.Order.OrderKey);
            return (order != null && (order.HasDraviDexItem || order.WasLanrarelStopped)) &&
                    request.Order.Items.Any(a => a.MultipliedQuantity <= 0);
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            if (request.Order.SaleStatus == SaleStatus.Void ||
                request.Order.SaleStatus == SaleStatus.VoidInProgress)
            {
                if (!request.IsExpoRequest())
                {
                    // Already-routed item codes are converted to ints. Every item whose Code is
                    // not among them gets an ItemFilters entry keyed by its Index with value true,
                    // while already-routed items are left untouched. The method then returns
                    // false.
                    var alreadyRoutedItems = request.GetAlreadyRoutedItems().ToInt();
                    request.Order.Items
                           .Where(item => !alreadyRoutedItems.Contains(item.Code))
                           .Each(item => response.ItemFilters.Add(item.Index, true));
                    return false;
                }

                // ShouldRun does not fetch the order model on the void path, so it may be missing
                // here. A missing model is handled as a non-grill order.
                var order = this.ModelRepository.GetOrder(request.Order.OrderKey);
                var podType = request.Order.PodType;
                // && binds tighter than ||, so this reads as FrontCounter || (DriveThru &&
                // EnableDtOrdersOnLanrarelExpo). Any other pod type gets an empty queue name,
                // which makes isLanrarelExpoEnabled false.
                var lanrarelExpoQueue = podType == PodType.FrontCounter ||
                                   podType == PodType.DriveThru && this.Config.EnableDtOrdersOnLanrarelExpo.Value
                                       ? this.Config.LanrarelExpoQueue.Value
                                       : string.Empty;
                var isLanrarelExpoEnabled = !string.IsNullOrEmpty(lanrarelExpoQueue);
                var isLanrarelExpoRequest = this.MonitorRequestHelper.IsLanrarelExpoRequest(request.Destination);

                if (order != null && order.IsLanrarel)
                {
                    // Only expo requests reach this point, so isExpoOrStore is true here. The
                    // first clause therefore reduces to a drive-thru order going to an expo that
                    // is not the Lanrarel expo.
                    var isExpoOrStore = request.IsExpoRequest() || request.IsStoreRequest();
                    // The request passes, with OnExpo reset to None, when the order is DT on a
                    // regular expo, when the Lanrarel expo queue is off for this pod, or when the
                    // destination is the Lanrarel expo itself. Otherwise Abort is set, unless the
                    // parameters mark a deliver-early cell.
                    if ((request.IsPodTypeDt() && !isLanrarelExpoRequest && isExpoOrStore) || !isLanrarelExpoEnabled || isLanrarelExpoRequest)
                    {
                        if (request.Order.ProductionStatus == ProductionOrderStatus.OnExpo)
                        {
                            response.ProductionStatus = ProductionOrderStatus.None;
                        }

                        return false;
                    }

                    if (!request.Parameters.IsDeliverEarlyCell())
                    {
                        response.Abort = true;
                    }
                }
                else
                {
                    // Orders that are not Lanrarel, including orders with no model, pass to every
                    // destination except the Lanrarel expo. There they are aborted only if the
                    // queue is enabled for this pod type.
                    if (!isLanrarelExpoRequest)
                    {
                        if (request.Order.ProductionStatus == ProductionOrderStatus.OnExpo)
                        {
                            response.ProductionStatus = ProductionOrderStatus.None;
                        }

                        return false;
                    }

                    if (isLanrarelExpoEnabled)
                    {
                        response.Abort = true;
                    }
                }
            }
            else
            {
                // Collects the indexes of items that earlier rules already filtered in this
                // response, plus all of their descendants. The test !All(f.Index != item.Index) is
                // equivalent to Any(f.Index == item.Index). Nodes with negative Index are ignored.
                var itemsToBeFiltered = request.Order.ItemsTree
                                               .Recursive()
                                               .Where(a => a.Index >= 0)
                                               .SelectMany(item =>
                                               {
                                                   var alreadyFilteredItems = new List<int>();

                                                   //If item was filtered before, we need to add the item and its children
                                                   if (!response.ItemFilters.All(f => f.Index != item.Index))
                                                   {
                                                       alreadyFilteredItems.Add(item.Index);
                                                       alreadyFilteredItems.AddRange(item.Children.Recursive().Select(child => child.Index));
                                                   }

                                                   return alreadyFilteredItems;
                                               });

                var availableItems = request.Order.Items.Where(a => !itemsToBeFiltered.Contains(a.Index)).ToList();

                // With no available items, All returns true, so the order is aborted unless it was
                // already routed to this destination. Example: items of quantity 0 plus a value
                // meal are aborted, while one ordinary item with quantity 1 is not.
                response.Abort = !request.Parameters.IsAlreadyRoutedTo(request.Destination) &&
                                 availableItems.All(a => a.MultipliedQuantity <= 0 || this.ProductHelper.IsValueMealOrChoice(a.Code));

                if (response.Abort)
                {
                    // A blocked order is recorded as a dumper event and a debug log line, and the
                    // method returns false. Only an unblocked non-void order returns true.
                    this.Dumper.StartEvent(request.Order.OrderKey, 0, "BlockRoutingOfVoidedOrders");
                    var message = "Blocking routing of order {0} to {1}".Fmt(request.Order.OrderKey, request.DestinationType);
                    this.Logger.WriteDebug(message);
                    this.Dumper.EndEvent(request.Order.OrderKey, 0, null, message);
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
