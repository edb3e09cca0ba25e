/*
 * Handles drive-thru readiness for Lanrarel orders that were not stopped, on the main suborder
 * going to a regular expo or store. Run first releases an order held on expo by clearing OnExpo,
 * WasHeldOnExpo and ShowDeliverEarly. When production has started and no reset is pending, it
 * compares the whole seconds since ProductionStartTime with CurrentHighestTime. It then either
 * schedules a refresh through OrderScheduler or marks the order ready in both the response and the
 * model.
 */
using System.ComponentModel.Composition;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Scheduling;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class SetDtOrderReady : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IOrderScheduler OrderScheduler { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        /// <summary>
        /// Set to the system clock in the constructor and read-only afterwards, so elapsed time is
        /// always measured against it.
        /// </summary>
        private IClock Clock { get; }

        public SetDtOrderReady()
        {
            Clock = SystemClock.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (MonitorRequestHelper.IsLanrarelExpoRequest(request.Destination))
            {
                return false;
            }
            var isNotExpoAndIsNotStore = !request.IsExpoRequest() && !request.IsStoreRequest();
            // Skips non-DT pods, destinations that are neither expo nor store, and any suborder
            // (SubOrderId > 0).
            if (!request.IsPodTypeDt() || isNotExpoAndIsNotStore || request.Order.SubOrderId > 0)
            {
                return false;
            }

            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            return orderModel != null && orderModel.IsLanrarel && !orderModel.WasLanrarelStopped;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var order = ModelRepository.GetOrder(request.Order.OrderKey);
            if (request.Parameters.WasHeldOnExpo(order.StoreArea) &&
                request.Order.ProductionStatus == ProductionOrderStatus.OnExpo)
            {
                response.ProductionStatus = ProductionOrderStatus.None;
                response.Parameters.SetWasHeldOnExpo(request.Destination, false);
                response.Parameters.SetShowDeliverEarly(false);
            }

            if (!order.ProductionHasStarted || order.ShouldResetLanrarel)
            {
                return true;
            }

            var highestTime = order.CurrentHighestTime;
            // Elapsed time is truncated to whole seconds. Example: started 90.7 s ago with
            // highestTime 120, so 90 < 120 and a refresh is scheduled with 120. At 120.2 s the
            // truncated value is 120, which is not < 120, so the order is set ready.
            var delta = Clock.UtcNow - order.ProductionStartTime;
            var totalSeconds = (int)delta.Value.TotalSeconds;
            if (totalSeconds < highestTime)
            {
                OrderScheduler.ScheduleRefresh(order, highestTime);
            }
            else
            {
                response.Parameters.SetOrderReady(true);
                order.LanrarelOrderReady = true;
            }

            return true;
        }
    }
}
