/*
 * Contract for a helper that formats an order's table tag for display from the sale type and a
 * configured template. It also applies a received table-id message to orders and refreshes them.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.TableLocator;
using ZaldeVio.Plugin.TableLocatorRouting.Model;

namespace ZaldeVio.Plugin.TableLocatorRouting.Helpers
{
    public interface ITableLocatorHelper
    {
        string FormatTableTagId(OrderModel order, SaleType saleType, string configTemplate);

        void SetTableIdAndRefreshOrders(TableLocatorSendTableMessage message);
    }
}
