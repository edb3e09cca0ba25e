/*
 * Any request whose order has a model gets SetIsLanrarelOrder with the model's IsLanrarel value on
 * its response parameters. Orders without a model skip the rule, so no flag is set. Run repeats
 * the lookup without a null check and relies on ShouldRun.
 */
namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.ComponentModel.Composition;

    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Model;

    /// <summary>
    /// Tags every routed order that has a model with its grill flag for downstream screens.
    /// </summary>
    [Export(typeof(IBeforeRouteRule))]
    public class SetIsLanrarelOrderOnResponse : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            return ModelRepository.GetOrder(request.Order.OrderKey) != null;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);
            response.Parameters.SetIsLanrarelOrder(orderModel.IsLanrarel);

            return true;
        }
    }
}
