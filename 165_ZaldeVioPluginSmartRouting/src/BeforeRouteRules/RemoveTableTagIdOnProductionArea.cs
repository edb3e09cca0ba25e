/*
 * Clears the table tag display parameter on the response for every request that
 * IsProductionRequest reports as a production request, and always reports success by returning
 * true.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.SmartRouting.Extensions;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class RemoveTableTagIdOnProductionArea : BeforeRouteRuleBase
    {
        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            return request.IsProductionRequest();
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            response.Parameters.SetTableTagIdDisplay("");

            return true;
        }
    }
}
