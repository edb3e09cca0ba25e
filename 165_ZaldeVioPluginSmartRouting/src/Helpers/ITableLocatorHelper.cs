/*
 * Formats a table tag id for an order from a sale type and a config template. It also applies
 * table ids from a table-locator message and refreshes the affected orders.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.TableLocator;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface ITableLocatorHelper
    {
        string FormatTableTagId(OrderModel order, SaleType saleType, string configTemplate);
        void SetTableIdAndRefreshOrders(TableLocatorSendTableMessage message);
    }
}
