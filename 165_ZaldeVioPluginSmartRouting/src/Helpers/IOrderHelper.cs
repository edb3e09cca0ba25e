/*
 * Builds a string reference for a before-route Order.
 */
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IOrderHelper
    {
        string GetOrderReference(Order order);
    }
}
