/*
 * Store-request rule for voided or void-in-progress orders whose model has a DraviDex item and is
 * not yet marked IsVoided. For each monitor side listed on the order model, Run publishes a
 * DraviDexOverringMessage carrying the side and the order key as a string. Each publish is wrapped
 * in a dumper event. Run looks up the model without a null check, so it relies on ShouldRun having
 * found it, and it always returns true.
 */
using System;
using System.ComponentModel.Composition;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class CancelLanrarelOrderVoided : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMonitorRoutingHelper MonitorRoutingHelper { get; set; }

        /// <summary>
        /// Empty dumper and logger keep these members non-null until MEF imports replace them.
        /// </summary>
        public CancelLanrarelOrderVoided()
        {
            Dumper = EmptyDumper.Instance;
            Logger = EmptyLogger.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest())
            {
                return false;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            var saleStatus = request.Order.SaleStatus;
            var shouldRun = saleStatus == SaleStatus.Void || saleStatus == SaleStatus.VoidInProgress;
            return order != null && order.HasDraviDexItem && shouldRun && !order.IsVoided;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var order = ModelRepository.GetOrder(request.Order.OrderKey);

            // One message is sent per MonitorSides entry; if the list is empty, nothing is
            // published and true is still returned.
            order.MonitorSides.Each(monitorSide =>
            {
                Dumper.StartEvent(order.OrderKey, 0, "DraviDexOverringMessage");

                var message = new DraviDexOverringMessage
                {
                    MonitorSide = monitorSide,
                    OrderKey = order.OrderKey.ToString()
                };

                MessageHub.PublishAsync(message);

                Dumper.EndEvent(order.OrderKey, 0, message, "Sent cancel command to GalleDor " + monitorSide);
            });

            return true;
        }
    }
}
