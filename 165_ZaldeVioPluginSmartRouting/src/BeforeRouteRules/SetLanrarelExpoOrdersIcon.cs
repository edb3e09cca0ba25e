/*
 * Tags expo and store requests for orders whose model has IsLanrarel set, putting them in the Expo
 * LANRAREL area. A request that already carries Expo is skipped, so Run only ever writes the
 * change.
 */
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using Newtonsoft.Json;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    /// <summary>
    /// Before-route rule that sets the expo area parameter on LANRAREL orders for expo and store
    /// requests.
    /// </summary>
    [Export(typeof (IBeforeRouteRule))]
    public class SetLanrarelExpoOrdersIcon : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsExpoRequest() && !request.IsStoreRequest())
                return false;

            if (request.Parameters.GetLanrarelArea() == LanrarelArea.Expo)
                return false;

            var order = ModelRepository.GetOrder(request.Order.OrderKey);

            return order != null && order.IsLanrarel;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            response.Parameters.SetLanrarelArea(LanrarelArea.Expo);
            return true;
        }
    }
}
