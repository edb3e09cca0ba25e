/*
 * On store requests for orders that track the Recalled sale status and have a DraviDex item in
 * their model, publishes one OrderRecalledMessage for each distinct protein monitor side. The
 * message carries the order's key and source identifiers, and each publish is recorded as a dump
 * event. Run always returns true.
 */
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class SendRecallerIdToGalleDor : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// Dumper and Logger default to empty instances, so they can be called even if composition
        /// does not replace them.
        /// </summary>
        public SendRecallerIdToGalleDor()
        {
            Dumper = EmptyDumper.Instance;
            Logger = EmptyLogger.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest()) return false;

            // TrackSaleStatus is a flag set, so this matches whenever Recalled is among its flags.
            if (!request.Order.TrackSaleStatus.HasFlag(SaleStatus.Recalled)) return false;

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            return order != null && order.HasDraviDexItem && request.Order.TrackSaleStatus.HasFlag(SaleStatus.Recalled);
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var order = ModelRepository.GetOrder(request.Order.OrderKey);

            // Sides are deduplicated as they stand, without the lowercasing used for global serve,
            // and each message carries that side value unchanged.
            order.ProteinList.DistinctBy(a => a.MonitorSide)
                .Each(
                    protein =>
                        SendOrderRecalledMessage(request, protein.MonitorSide, order));

            return true;
        }

        private void SendOrderRecalledMessage(BeforeRouteHookRequest request, string monitorSide, OrderModel order)
        {
            // The request order's identifying fields are copied into the message so the receiver
            // can match the recalled order.
            var message = new OrderRecalledMessage
            {
                Orderkey = request.Order.OrderKey,
                MonitorSide = monitorSide,
                PosSource = request.Order.PosSource,
                Major = request.Order.Major,
                Minor = request.Order.Minor,
                RemPodType = request.Order.RemPodType,
                PodType = request.Order.PodType
            };

            Dumper.StartEvent(order.OrderKey, 0, "OrderRecalledMessage");
            MessageHub.PublishAsync(message);
            Dumper.EndEvent(order.OrderKey, 0, message,
                "Sent order recalled to GalleDor {0}".Fmt(monitorSide));
        }
    }
}
