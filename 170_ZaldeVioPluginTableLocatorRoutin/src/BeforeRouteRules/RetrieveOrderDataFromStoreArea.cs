/*
 * Before-route rule that registers an order in the shared model repository the first time it
 * reaches a store area with a non-blank table tag. Orders already known, or arriving without a
 * tag, are skipped. The expo tracking rule only handles orders that this registration has put in
 * the repository.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.TableLocatorRouting.Model;

namespace ZaldeVio.Plugin.TableLocatorRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class RetrieveOrderDataFromStoreArea : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (request.DestinationType != DestinationType.StoreArea)
                return false;

            // Is this the first time the model is seen?
            return (ModelRepository.GetOrder(request.Order.OrderKey) == null &&
                !String.IsNullOrWhiteSpace(request.Order.TableTagId));
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // GetOrCreateOrder keeps an existing entry unchanged, so a repeat call cannot
            // overwrite it. The destination is stored as the new model's store area.
            ModelRepository.GetOrCreateOrder(request.Order.OrderKey, request.Destination);

            return true;
        }
    }
}
