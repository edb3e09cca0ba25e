/*
 * Single entry point that maps a before-route request to its response.
 */
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Plugin.SmartRouting
{
    public interface ISmartRoutingProcessor
    {
        BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request);
    }
}
