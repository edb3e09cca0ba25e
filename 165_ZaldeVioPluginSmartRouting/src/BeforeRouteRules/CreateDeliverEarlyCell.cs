/*
 * Maintains the deliver-early cell for Lanrarel orders on store and expo requests. ShouldRun fires
 * when positive-quantity deliver-early items exist, when the request is the deliver-early cell, or
 * when their count differs from the DeliverEarlyQty stored for the destination. For the main
 * suborder, Run allocates or reuses a deliver-early suborder id and writes it and the count into
 * the response parameters and the order model. For cell requests, it then filters out
 * non-deliver-early items, marks the cell, and keeps the served state in sync with the order
 * model.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class CreateDeliverEarlyCell : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest() && !request.IsExpoRequest())
            {
                return false;
            }

            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            if (order == null)
            {
                return false;
            }

            if (!order.IsLanrarel)
            {
                return false;
            }

            // Counts the whole item tree recursively. Example: deliver-early items of quantity 1,
            // 1 and 0 count as 2. A count of 0 with a stored quantity of 1 still makes the rule
            // run, through the update check.
            var deliverEarlyItemCount = request.Order.ItemsTree
                                               .Recursive()
                                               .Count(a => a.MultipliedQuantity > 0 && a.IsDeliverEarly);

            var shouldCreateDeliverEarlyCell = deliverEarlyItemCount > 0;
            var shouldUpdateDeliverEarlyCell = request.Parameters.GetDeliverEarlyQty(request.Destination) != deliverEarlyItemCount;
            return (shouldCreateDeliverEarlyCell || IsDeliverEarlyCell(request)) || shouldUpdateDeliverEarlyCell;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            var isLanrarelExpo = MonitorRequestHelper.IsLanrarelExpoConfigured;
            var destination = request.Destination;
            var isStore = request.IsStoreRequest();
            var isDeliverEarlyCell = IsDeliverEarlyCell(request);

            if (request.Order.SubOrderId == 0)
            {
                var deliverEarlyItemCount = request.Order
                                               .ItemsTree
                                               .Recursive()
                                               .Count(a => a.IsDeliverEarly && a.MultipliedQuantity > 0);
                var receivedDeliverEarlyQty = request.Parameters.GetDeliverEarlyQty(destination);
                var deliverEarlyCellQtyNotChanged = deliverEarlyItemCount == receivedDeliverEarlyQty;
                // Allocation happens only for store requests or when no Lanrarel expo is
                // configured, and only if the count differs from the stored quantity.
                if ((isStore || !isLanrarelExpo) && !deliverEarlyCellQtyNotChanged)
                {
                    //DraviDex OR NoDraviDex + Store => Will not be routed to DraviDex, returns new/existing SubOrderId
                    var deliverEarlySubOrderId = request.Parameters.GetDeliverEarlySubOrderId(destination) == 0 ?
                        request.Parameters.GetLastSubOrderId() + 1 :
                        request.Parameters.GetDeliverEarlySubOrderId(destination);

                    response.SubOrderIds.Add(deliverEarlySubOrderId);
                    response.Parameters.SetDeliverEarlySubOrderId(destination, deliverEarlySubOrderId);
                    response.Parameters.SetLastSubOrderId(deliverEarlySubOrderId);
                    order.DeliverEarlySubOrderIds.Add(deliverEarlySubOrderId.ToString());
                    response.Parameters.SetDeliverEarlyQty(destination, deliverEarlyItemCount);
                }
            }

            // Everything below applies only when this request is the deliver-early cell itself.
            if (!isDeliverEarlyCell)
            {
                return true;
            }

            if (request.Order.SubOrderId > 0)
            {
                response.Parameters.SetShowDeliverEarly(true);
            }

            DeliveryEarlyHelper.FilterNonDeliverEarlyItems(request.Order.ItemsTree, response);

            response.Parameters.SetDeliverEarlyCell(true);
            response.Parameters.SetDeliverEarlyCellOnQueue(destination, true);
            if (request.Order.ProductionStatus == ProductionOrderStatus.OnExpo)
            {
                response.ProductionStatus = ProductionOrderStatus.None;
            }

            // The first Served status seen marks the model as served and publishes a refresh with
            // OrderKey and StoreArea. If the model is already served but this request is not, the
            // response is forced to Served.
            var isServed = request.Order.TrackProductionStatus.HasFlag(ProductionOrderStatus.Served);
            if (isServed && !order.IsDeliverEarlyServed)
            {
                order.IsDeliverEarlyServed = true;
                MessageHub.PublishAsync(new RefreshOrderMessage
                {
                    OrderKey = order.OrderKey,
                    StoreArea = order.StoreArea
                });
            }
            else if (!isServed && order.IsDeliverEarlyServed)
            {
                response.ProductionStatus = ProductionOrderStatus.Served;
            }

            return true;
        }

        /// <summary>
        /// Precedence groups this as (SubOrderId &gt; 0 and equal to the destination's stored
        /// deliver-early id) OR (Lanrarel expo configured and an expo request that is not the
        /// Lanrarel expo). Example: SubOrderId 4 with stored id 4 gives true.
        /// </summary>
        private bool IsDeliverEarlyCell(BeforeRouteHookRequest request)
        {
            var isLanrarelExpo = MonitorRequestHelper.IsLanrarelExpoConfigured;
            var destination = request.Destination;
            return (request.Order.SubOrderId > 0 &&
                    request.Order.SubOrderId == request.Parameters.GetDeliverEarlySubOrderId(destination)) ||
                   isLanrarelExpo && !MonitorRequestHelper.IsLanrarelExpoRequest(destination) && request.IsExpoRequest();
        }
    }
}
