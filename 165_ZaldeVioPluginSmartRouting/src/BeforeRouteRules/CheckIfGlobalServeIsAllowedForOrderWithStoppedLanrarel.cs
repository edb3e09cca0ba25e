/*
 * For orders whose model is Lanrarel, was Lanrarel-stopped, has no DraviDex item and is not yet
 * flagged, Run writes RegularOrderCanBeGlobalServed on the shared order model. The flag is true
 * only if every RoutedItemsToProduction entry has Value true. Once the flag is true, ShouldRun
 * stops firing for that order.
 */
namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.ComponentModel.Composition;
    using System.Linq;

    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Plugin.SmartRouting.Model;

    [Export(typeof(IBeforeRouteRule))]
    public class CheckIfGlobalServeIsAllowedForOrderWithStoppedLanrarel : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            return orderModel != null &&
                   orderModel.IsLanrarel &&
                   orderModel.WasLanrarelStopped &&
                   !orderModel.HasDraviDexItem &&
                   !orderModel.RegularOrderCanBeGlobalServed;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            // With no routed items the flag is left as it was, so it stays false and the rule runs
            // again on the next request.
            if (orderModel.RoutedItemsToProduction.Count <= 0)
            {
                return true;
            }
            var canBeGlobalServed = orderModel.RoutedItemsToProduction.All(a => a.Value);
            orderModel.RegularOrderCanBeGlobalServed = canBeGlobalServed;
            return true;
        }
    }
}
