/*
 * Try-style lookups that pull an order, one protein or a list of proteins out of a command
 * message. The protein lookups take the OrderModel, so TryGetOrderModel has to succeed first.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface ILanrarelCommandsHelper
    {
        bool TryGetOrderModel(DraviDexCommandMessage message, out OrderModel orderModel);
        bool TryGetProteinId(DraviDexCommandMessage message, OrderModel order, out Protein proteinId);
        bool TryGetProteinIds(DraviDexCommandMessage message, OrderModel order, out List<Protein> proteinId);
    }
}
