/*
 * Reloads its state, takes order updates, and purges orders older than a given UTC time.
 */
using System;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Plugin.SmartRouting.LanrarelAlertHandlers
{
    public interface ILanrarelAlertManager
    {
        void Reload();
        void UpdateOrder(Order order);
        void PurgeOrdersOlderThan(DateTime utc);
    }
}
