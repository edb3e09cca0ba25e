/*
 * Checks that every item in the order tree, at any depth, has a known product before routing
 * continues. With no products at all, smart routing is disabled for the request. With an unknown
 * item code, that code is logged and the route is aborted.
 */
namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    using System.ComponentModel.Composition;
    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Helpers;

    [Export(typeof(IBeforeRouteRule))]
    public class CheckIfAnyOrderProductExist : BeforeRouteRuleBase
    {
        public CheckIfAnyOrderProductExist() : base()
        {
            this.Logger = EmptyLogger.Instance;
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IProductHelper ProductHelper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            return true;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // An empty product set only switches smart routing off and leaves Abort unset, unlike
            // an unknown single item.
            if (!this.ProductHelper.HasAnyProduct())
            {
                this.Logger.Write(Logs.NoProductsWereFound, null);
                response.Parameters.SetDisableSmartRouting();
                return false;
            }

            // The loop stops at the first unknown code, so only that one code is logged.
            foreach (var item in request.Order.ItemsTree.Recursive())
            {
                if (!this.ProductHelper.HasProduct(item.Code))
                {
                    this.Logger.Write(Logs.ProductNotFound, new object[] { item.Code });
                    response.Abort = true;
                    return false;
                }
            }

            return true;
        }
    }
}
