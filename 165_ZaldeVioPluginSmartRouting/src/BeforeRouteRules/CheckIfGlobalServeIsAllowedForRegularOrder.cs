/*
 * Covers every order with a model except those that are both Lanrarel and carry a DraviDex item.
 * Run sets RegularOrderCanBeGlobalServed on the shared model when every RoutedItemsToProduction
 * entry is true. The flag is left unchanged when there are none.
 */
namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.ComponentModel.Composition;
    using System.Linq;

    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Plugin.SmartRouting.Model;

    [Export(typeof(IBeforeRouteRule))]
    public class CheckIfGlobalServeIsAllowedForRegularOrder : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            return orderModel != null && !(orderModel.IsLanrarel && orderModel.HasDraviDexItem) && !orderModel.RegularOrderCanBeGlobalServed;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            if (orderModel.RoutedItemsToProduction.Count <= 0)
            {
                return true;
            }
            // Example: entries {a: true, b: false} give false, so the rule keeps running on later
            // requests until all entries are true.
            var canBeGlobalServed = orderModel.RoutedItemsToProduction.All(a => a.Value);
            orderModel.RegularOrderCanBeGlobalServed = canBeGlobalServed;
            return true;
        }
    }
}
