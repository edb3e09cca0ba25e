namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.ComponentModel.Composition;
    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.Configuration;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Helpers;
    using ZaldeVio.Plugin.SmartRouting.Model;
    using ZaldeVio.Plugin.SmartRouting.Scheduling;

    /// <summary>
    /// Holds LANRAREL orders on expo until production has started and the highest cook time has passed,
    /// then releases them to the queue port.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class AutoHoldOnExpo : BeforeRouteRuleBase
    {
        public AutoHoldOnExpo()
        {
            this.Clock = SystemClock.Instance;
        }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IOrderScheduler OrderScheduler { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public IClock Clock
        {
            get; set;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsStoreRequest() && !request.IsExpoRequest())
            {
                return false;
            }

            // Drive-thru orders pass only when they are enabled for LANRAREL expo and the destination
            // is the LANRAREL expo.
            var notOnLanrarelExpoRequest = !this.MonitorRequestHelper.IsLanrarelExpoRequest(request.Destination);

            if (request.IsPodTypeDt() && (!this.Config.EnableDtOrdersOnLanrarelExpo.Value || notOnLanrarelExpoRequest))
            {
                return false;
            }

            // Only the master order, with SubOrderId 0, is held; sub-orders skip this rule.
            if (request.Order.SubOrderId > 0)
            {
                return false; //only send master to Expo so skip out.
            }

            var order = this.ModelRepository.GetOrder(request.Order.OrderKey);
            return order != null && order.IsLanrarel && !order.WasLanrarelStopped;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var order = this.ModelRepository.GetOrder(request.Order.OrderKey);

            bool serveOnNonDeliverEarlyItems = ((request.Order.ProductionStatus == ProductionOrderStatus.COMPLETE) || (request.Order.ProductionStatus == ProductionOrderStatus.TOP_COMPLETE));

            // The first visit to a destination holds the order on expo and marks it held, so later
            // visits evaluate release instead.
            if (!request.Parameters.WasHeldOnExpo(request.Destination))
            {
                // auto-hold order on expo
                response.ProductionStatus = ProductionOrderStatus.EXPO;
                response.Parameters.SetWasHeldOnExpo(request.Destination, true);
                response.Parameters.SetShowDeliverEarly(true);
                response.Log = "Auto-held order";
            }
            // Conditions where the order reaching lanrarel port (500) is not the normal flow:
            // a) An order released from port1 has no lanrarel desert and there is a lanrarel protein;
            //  e.g. after entrée removal. Pxtdt -> ARD -> lanrarel (500)
            // b) Cancelation in the pod after order has reached port1
            // c) Order not yet released by LANRAREL is sent to lanrarel port (500)

            var justWaitingForLanrarel = ((request.Order.ProductionStatus == ProductionOrderStatus.EXPO) && serveOnNonDeliverEarlyItems);
            // An order already on expo whose production status is COMPLETE or TOP_COMPLETE is sent to
            // the queue port without any timing check.
            if (justWaitingForLanrarel)
            {
                response.ProductionStatus = ProductionOrderStatus.UNKNOWN; // go directly to queue port
                order.LanrarelOrderReady = true;
                return true;
            }

            if (!order.ProductionHasStarted || order.ShouldResetLanrarel)
            {
                // production hasn't been started yet
                return true;
            }

            // check if enough time has passed that the order should be released?
            var expectedReleaseTime = order.CurrentHighestTime;
            // ProductionStartTime is set whenever ProductionHasStarted holds and ShouldResetLanrarel is
            // false, as checked above. Whole seconds, e.g. 95.7 elapsed against 90 releases.
            var secondsSinceStartProduction = (int)(this.Clock.UtcNow - order.ProductionStartTime.Value).TotalSeconds;
            var orderShouldHaveBeenReleased = secondsSinceStartProduction >= expectedReleaseTime;

            if (!orderShouldHaveBeenReleased)
            {
                // Before the time has passed, a refresh is scheduled with the full highest time as
                // its delay, not the time remaining.
                this.OrderScheduler.ScheduleRefresh(order, expectedReleaseTime, false);
            }
            else if (request.Order.ProductionStatus == ProductionOrderStatus.EXPO)
            {
                response.ProductionStatus = ProductionOrderStatus.UNKNOWN; // go directly to queue port
                response.Parameters.SetOrderReady(true); // remove the "hold" flag
                order.LanrarelOrderReady = true;
                response.Log = "Released order from auto-held";
            }

            return true;
        }
    }
}
