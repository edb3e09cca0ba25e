/*
 * Before-route rule that clears the displayed table tag on every request routed to a production
 * area. It reads nothing from the request but the destination type.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.TableLocatorRouting.Helpers;

namespace ZaldeVio.Plugin.TableLocatorRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class RemoveTableTagIdOnProductionArea : BeforeRouteRuleBase
    {
        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            return request.DestinationType == DestinationType.ProductionArea;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // An empty string rather than a removed parameter is written, so the display value is
            // present but blank.
            response.Parameters.SetTableTagIdDisplay(string.Empty);
            return true;
        }
    }
}
