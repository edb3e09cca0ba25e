/*
 * A before-route rule that decides, for a global serve, whether an order's production status is
 * set to Complete or left to GlobalServeHelper.SetProductionStatus. ShouldRun needs both the order
 * model from ModelRepository and global-serve originator data on the request. It then steps aside
 * when the helper reports a deliver-early global serve on the configured expo queue. Run takes
 * served orders straight through. It holds back orders that are not yet ready, checking
 * LanrarelOrderReady for orders with a DraviDex item and RegularOrderCanBeGlobalServed for the
 * rest. SendGlobalServeToGrillMonitor publishes the grill-monitor messages and sets
 * GlobalServedOnGrillMonitor on the shared order model, so later calls publish nothing.
 */
using System;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using Newtonsoft.Json;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.Messages;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class BlockGlobalServeWhenOrderIsNotReady : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IGlobalServeHelper GlobalServeHelper { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        public IClock Clock { get; set; }

        /// <summary>
        /// Logger and Clock get defaults here; composition can replace Logger through its Import,
        /// but Clock has no Import and keeps SystemClock.Instance unless set directly.
        /// </summary>
        public BlockGlobalServeWhenOrderIsNotReady()
        {
            Logger = EmptyLogger.Instance;
            Clock = SystemClock.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            var lanrarelOrder = ModelRepository.GetOrder(request.Order.OrderKey);
            var originatorData = request.Parameters.GetGlobalServeOriginatorData();
            // Without the order model or originator data the rule does not run, so Run can look up
            // the order without checking for null.
            if (lanrarelOrder == null || originatorData == null)
            {
                return false;
            }
            // The rule runs only when the helper does not treat this as a deliver-early global
            // serve on the expo queue named in Config.LanrarelExpoQueue.
            return
                !GlobalServeHelper.IsGlobalServeOnDeliverEarly(Config.LanrarelExpoQueue.Value, lanrarelOrder, originatorData);
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var lanrarelOrder = ModelRepository.GetOrder(request.Order.OrderKey);

            // Either served status counts. The grill monitors are told, and Run returns without
            // touching response.ProductionStatus.
            if (request.Order.SaleStatus == SaleStatus.OrderServed || request.Order.SaleStatus == SaleStatus.Served)
            {
                SendGlobalServeToGrillMonitor(request, lanrarelOrder);
                return true;
            }

            if (lanrarelOrder.HasDraviDexItem)
            {
                // Grill orders are blocked until LanrarelOrderReady; the production status is then set
                // by the helper instead of being completed.
                if (!lanrarelOrder.LanrarelOrderReady)
                {
                    Logger.WriteDebug(
                        "Global Serve command aborted on Regular order (order not ready to be served), order key {0}, destination {1}, originator: {2}"
                            .Fmt(request.Order.OrderKey, request.Destination, request.Originator));
                    GlobalServeHelper.SetProductionStatus(request, response);
                    return true;
                }
                // A ready grill order notifies the monitors and then falls through to be marked
                // Complete below.
                SendGlobalServeToGrillMonitor(request, lanrarelOrder);
            }
            else if (!lanrarelOrder.RegularOrderCanBeGlobalServed)
            {
                Logger.WriteDebug(
                    "Global Serve command aborted on Regular order (order not ready to be served), order key {0}, destination {1}, originator: {2}"
                        .Fmt(request.Order.OrderKey, request.Destination, request.Originator));
                GlobalServeHelper.SetProductionStatus(request, response);
                return true;
            }

            // Reached by ready orders with a DraviDex item and by regular orders that can be
            // global served; every path through Run returns true.
            response.ProductionStatus = ProductionOrderStatus.Complete;
            return true;
        }

        private void SendGlobalServeToGrillMonitor(BeforeRouteHookRequest request, OrderModel order)
        {
            // Nothing is sent unless at least one DraviDex config entry accepts global serve.
            if (!Config.DraviDexConfig.Any(a => a.AcceptGlobalServe.Value)) return;

            if (!order.HasDraviDexItem) return;

            // This flag lives on the repository's order model, so a repeated global serve for the
            // same order publishes nothing more.
            if (order.GlobalServedOnGrillMonitor) return;

            // Both side lists are lowercased before the intersection. For example, proteins on
            // "Left", "LEFT" and "Right" against configs accepting "Left" and "Center" give one
            // message, with MonitorSide "left".
            var proteinsMonitorSides =
                order.ProteinList.Select(x => x.MonitorSide.ToLower())
                    .Distinct();

            Config.DraviDexConfig.Where(a => a.AcceptGlobalServe.Value).Select(a => a.Side.Value.ToLower())
                .Intersect(proteinsMonitorSides)
                .Each(a =>
                {
                    var message = new LanrarelGlobalServeOrderMessage
                    {
                        OrderKey = request.Order.OrderKey,
                        MonitorSide = a
                    };

                    // Each publish is wrapped in a dump event for the order, with id 0.
                    Dumper.StartEvent(order.OrderKey, 0, "LanrarelGlobalServeOrderMessage");
                    MessageHub.PublishAsync(message);
                    Dumper.EndEvent(order.OrderKey, 0, message,
                        "Sent global serve to GalleDor {0}".Fmt(a));

                    Logger.WriteDebug(
                        "Lanrarel global serve order message will be sent to this monitor {0}. The order key is: {1}."
                            .Fmt(a, message.OrderKey));
                });

            // The flag is set even when no configured side matched a protein side and so no
            // message was published.
            order.GlobalServedOnGrillMonitor = true;
        }
    }
}
