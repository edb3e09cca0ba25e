/*
 * Decides from a before-route request whether the order should be routed.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IRouteOrdersHelper
    {
        bool ShouldRoute(BeforeRouteHookRequest request);
    }
}
