/*
 * Schedules delayed refreshes of order models and reports whether an order key has a schedule. A
 * refresh can be set a number of seconds out, either with a scheduleBeforeStart flag that defaults
 * to false or with an explicit ScheduleTrigger. RefreshOrdersWithActiveSchedules works over orders
 * that have schedules.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Plugin.SmartRouting.Wrappers;

namespace ZaldeVio.Plugin.SmartRouting.Scheduling
{
    public interface IOrderScheduler
    {
        void RefreshOrdersWithActiveSchedules();
        void ScheduleRefresh(OrderModel order, int seconds, bool scheduleBeforeStart = false);
        void ScheduleRefresh(OrderModel order, int seconds, ScheduleTrigger trigger);
        bool HasOrderSchedule(string orderKey);
    }
}
