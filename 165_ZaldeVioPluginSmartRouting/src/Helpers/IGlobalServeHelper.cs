using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IGlobalServeHelper
    {
        /// <summary>
        /// The lanrarelExpo string identifies which expo the check is made against.
        /// </summary>
        bool IsGlobalServeOnDeliverEarly(string lanrarelExpo, OrderModel order, GlobalServeOriginatorData data);
        void SetProductionStatus(BeforeRouteHookRequest request, BeforeRouteHookResponse response);
    }
}
