/*
 * Publishes one new-order summary per distinct monitor side of an order's proteins, for store
 * requests on orders that have a dravidex item. ShouldRun loads the order model and skips it when
 * the request parameters say it was already routed, unless the order asks for a lanrarel reset.
 * Run rebuilds protein info from the model and publishes each message through the message hub,
 * with dumper events around it. It then sets the routed flag in the response parameters, which
 * ShouldRun checks on later requests.
 */
using System.ComponentModel.Composition;
using System.Linq;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Messages;

using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// Sends an order summary to each grill monitor side once per order, or again when a lanrarel reset
    /// is requested.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class SendLanrarelOrderToGalleDor : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        public SendLanrarelOrderToGalleDor()
        {
            // Defaults to a no-op dumper so Run can log events even when nothing is imported; an
            // import replaces it.
            Dumper = EmptyDumper.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest())
            {
                return false;
            }

            // An unknown order key gives null here, and the check below then returns false instead
            // of throwing.
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            // The already-routed flag is read from the request parameters, and Run sets it in the
            // response. This stops duplicate summaries unless ShouldResetLanrarel is set.
            return orderModel != null && orderModel.HasDraviDexItem && (!request.Parameters.IsAlreadyRoutedToDraviDex() || orderModel.ShouldResetLanrarel);
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // Run relies on ShouldRun having passed, so the order model is not null here.
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);

            // BaseCookTime adds the lanrarel part and the protein's own cook time into one value.
            var proteinInfoList = orderModel.ProteinList.Select(a =>
                new ProteinInfo
                {
                    Code = a.Code,
                    CookTimeSum = a.CookTime,
                    BaseCookTime = a.BaseCookTime + a.ProteinCookTime,
                    Adjustment = a.ProteinCookTimeAdjustment,
                    MonitorSide = a.MonitorSide,
                    IngredientList = a.Ingredients,
                    ScheduledOrderKey = a.FullSubOrderKey,
                    Segment = a.Segment,
                    ProteinType = a.ProteinType
                }).ToList();

            // DistinctBy keeps the first protein for each side. Proteins on sides A, A and B give
            // two messages, one for A and one for B. Each message still carries the whole protein
            // list, including proteins for the other side.
            proteinInfoList.DistinctBy(a => a.MonitorSide).Each(a =>
            {
                NewOrderSummaryMessage orderSummaryMessage = new NewOrderSummaryMessage
                {
                    Orderkey = request.Order.OrderKey,
                    MonitorSide = a.MonitorSide,
                    ProductionOrderStart = orderModel.OrderCreatedTime,
                    ProteinList = proteinInfoList,
                    PosSource = request.Order.PosSource,
                    Major = request.Order.Major,
                    Minor = request.Order.Minor
                };

                // Each publish is wrapped in a start/end dumper pair keyed by the order key.
                Dumper.StartEvent(orderModel.OrderKey, 0, "OrderSummaryMessage");

                MessageHub.PublishAsync(orderSummaryMessage);

                Dumper.EndEvent(orderModel.OrderKey, 0, orderSummaryMessage, $"Sent order summary to GalleDor {a.MonitorSide}");
            });

            // The flag is set even when the protein list is empty and no message was sent.
            response.Parameters.SetAlreadyRoutedToDraviDex(true);

            return true; //continue
        }
    }
}
