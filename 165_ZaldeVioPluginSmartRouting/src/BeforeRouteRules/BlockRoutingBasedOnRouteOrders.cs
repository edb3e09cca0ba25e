using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// The rule will decide if a request should be routed or not. 
    /// if the request has already passed this rule, then the request is going to be routed
    [Export(typeof(IBeforeRouteRule))]
    public class BlockRoutingBasedOnRouteOrders : BeforeRouteRuleBase
    {
        [Import]
        public IRouteOrdersHelper RouteOrdersHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            // Runs once per order flow. A request already marked as routed passes without asking
            // the helper again.
            return !request.Parameters.IsAlreadyRouted();
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // Aborting returns false and leaves the routed flag unset, so a later request is
            // checked again.
            response.Abort = !RouteOrdersHelper.ShouldRoute(request);

            if (response.Abort)
            {
                return false;
            }

            // Set only after routing is allowed, so later rules and requests see the order as
            // routed.
            response.Parameters.SetAlreadyRouted(true);

            return true;
        }
    }
}
