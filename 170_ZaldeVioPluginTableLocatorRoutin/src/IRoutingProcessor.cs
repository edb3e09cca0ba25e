/*
 * Contract for a component that turns a before-route request into its response.
 */
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Plugin.TableLocatorRouting
{
    public interface IRoutingProcessor
    {
        BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request);
    }
}
