/*
 * Filters LANRAREL products in store requests, so they are held from the production area. It does
 * nothing when LANRAREL dress is not configured, or when the request goes to the LANRAREL dress
 * destination. Each filter carries a cook-filter bypass chosen from the expo configuration and the
 * order's pod type.
 */
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts;
using OrdersDb = ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class FilterRoutingOfLanrarelProductsToProductionArea : BeforeRouteRuleBase
    {
        [Import]
        public IItemsHelper ItemsHelper { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IMonitorRequestHelper MonitorRequestHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            // Does nothing unless LANRAREL dress is configured. Requests bound for the LANRAREL dress
            // destination itself are never filtered.
            if(!MonitorRequestHelper.IsLanrarelDressConfigured || MonitorRequestHelper.IsLanrarelDressRequest(request.Destination)) {
                return false;
            }
            
            // Orders with no items and requests that are not store requests are skipped.
            return request.Order.Items.Count > 0 && 
                   request.IsStoreRequest();
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // Items that are not LANRAREL products get no filter from this rule. Each LANRAREL
            // product is filtered by its index.
            request.Order.Items.ForEach(item =>
            {
                if (!ItemsHelper.IsLanrarelProduct(item.Code)) return;
                // Drive orders always keep the cook filter. Other pods bypass it only when LANRAREL
                // expo is configured.
                bool bypassCookFilter = MonitorRequestHelper.IsLanrarelExpoConfigured && request.Order.PodType != OrdersDb.Objects.PodType.DriveThrough;
                response.ItemFilters.Add(item.Index, filter: true, bypassCookFilter: bypassCookFilter);
            });

            return true;
        }
    }
}
