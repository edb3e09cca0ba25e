namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Framework.Configuration;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Helpers;
    using ZaldeVio.Plugin.SmartRouting.Model;

    [Export(typeof(IBeforeRouteRule))]
    public class ApplySmartRoutingForOrders : BeforeRouteRuleBase
    {
        [Import]
        public Config Config { get; set; }

        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        /// <summary>
        /// Runs for every request when the setting is ALL, and for store requests; other requests
        /// run only while the smart-routing flag is not true, so null and false both run.
        /// </summary>
        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (this.Config.ApplySmartRoutingForOrders.Value.CompareIgnoreCase("ALL"))
            {
                // feature applies to all requests, not just a specific destination
                return true;
            }

            if (request.IsStoreRequest())
            {
                // for store requests, we make our decision on whether to use smart routing based on whether or not
                // it contains LANRAREL proteins, as computed by the pre-order hook.
                // For this reason, we allow the whole goofy call stack to do its thing, because we will still want
                // to check LANRAREL.
                return true;
            }

            // if we've already made our decision, don't look at other destinations.
            // this will result in a slightly weird call chain for some orders, because for orders that contain
            // LANRAREL but aren't really staged to port 1, the pre-order hook + this cycle will fire, then the movement
            // will normally result in the staging Put going to the MISC queue, which will run through the hook again.
            // this is ok and not unexpected, because the first Put is likely to our cooking-time queue, which will
            // likely result in the smart router 'unblocking' the current order.
            var request2 = request.Parameters.GetShouldUseSmartRouting();
            bool compareTo = true;
            if (request2 != compareTo)
            {
                return true;
            }

            return false;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            if (this.Config.ApplySmartRoutingForOrders.Value.CompareIgnoreCase("ALL"))
            {
                // feature applies to all requests, so do not look for protein or lanrarel monitor requests
                // set the flag based on whether the ignore LANRAREL flag was set in the order's parameters
                var shouldUseSmartRouting = request.Parameters.GetShouldUseSmartRouting();
                if (shouldUseSmartRouting != null)
                {
                    // A value already stored in the parameters is returned as it is, whether true
                    // or false; only a missing value defaults to true.
                    return System.Convert.ToBoolean(request.Parameters.GetShouldUseSmartRouting());
                }

                response.Parameters.SetShouldUseSmartRouting(true);
                return System.Convert.ToBoolean(response.Parameters.GetShouldUseSmartRouting());
            }

            if (request.IsStoreRequest())
            {
                // if we've already made our decision for this request, then don't continue down the
                // call stack looking for protein or lanrarel monitor requests.
                var request2 = request.Parameters.GetShouldUseSmartRouting();
                bool compareTo = true;
                if (request2 == compareTo)
                {
                    return true;
                }

                // we have not yet made the decision whether to use smart routing for this request, so set the
                // flag based on whether the order contains LANRAREL proteins.
                var hasLanrarel = request.Order.ItemsTree.Recursive().Any(this.ItemsHelper.HasLanrarel);

                // this sets the initial value of 'should use smart routing' for orders.
                if (request.Parameters.GetShouldUseSmartRouting() != hasLanrarel)
                {
                    // The flag is written only when it changes, so an unchanged value adds no
                    // response parameter.
                    response.Parameters.SetShouldUseSmartRouting(hasLanrarel);
                }

                return hasLanrarel;
            }

            // else follow the decision already made for this order.
            return request.Parameters.GetShouldUseSmartRouting() == true;
        }
    }
}
