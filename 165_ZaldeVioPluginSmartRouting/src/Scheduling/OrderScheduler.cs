/*
 * Keeps one OrderSchedule per order key and hands each refresh request to it, creating the
 * schedule on first use. Whenever a schedule is added or disposes itself, the current order keys
 * and store areas are written to one persisted document. RefreshOrdersWithActiveSchedules reads
 * that document later and publishes a refresh for each order it lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Scheduling
{
  [Export(typeof(IOrderScheduler))]
  public class OrderScheduler : IOrderScheduler
  {
    [Import]
    public IScheduler Scheduler { get; set; }

    [Import]
    public IMessageHub MessageHub { get; set; }

    [Import]
    public IDumper Dumper { get; set; }

    [Import]
    public ILogger Logger { get; set; }

    [Import]
    public IPersistence Persistence { get; set; }
    
    /// <summary>
    /// Not imported; the constructor sets the system clock, and internal access lets it be
    /// replaced.
    /// </summary>
    internal IClock Clock { get; set; }

    public class OrdersWithActiveSchedules
    {
      public const string DocumentId = "OrdersWithActiveSchedules";
      public List<OrderWithActiveSchedules> Orders { get; set; }
    }

    public class OrderWithActiveSchedules
    {
      public string OrderKey { get; set; }
      public string StoreArea { get; set; }
    }

    private readonly ConcurrentDictionary<string, OrderSchedule> _orderSchedules = new ConcurrentDictionary<string, OrderSchedule>();

    /// <summary>
    /// Dumper and Logger get empty defaults here; their imports replace them when composition runs.
    /// </summary>
    public OrderScheduler()
    {
        Clock = SystemClock.Instance;
        Dumper = EmptyDumper.Instance;
        Logger = EmptyLogger.Instance;
    }

    /// <summary>
    /// Only publishes messages and recreates no OrderSchedule; a missing document means nothing is
    /// published.
    /// </summary>
    public void RefreshOrdersWithActiveSchedules()
    {
      using (var session = Persistence.OpenSession())
      {
        var ordersWithActiveSchedule = session.Load<OrdersWithActiveSchedules>(OrdersWithActiveSchedules.DocumentId);
        if (ordersWithActiveSchedule == null)
          return;

        foreach (var scheduleRefresh in ordersWithActiveSchedule.Orders)
        {
          MessageHub.PublishAsync(new RefreshOrderMessage
          {
            OrderKey = scheduleRefresh.OrderKey,
            StoreArea = scheduleRefresh.StoreArea
          });
        }
      }
    }

    public void ScheduleRefresh(OrderModel order, int seconds, bool scheduleBeforeStart = false)
    {
      // False measures the delay from production start, and true measures it from dress start.
      var trigger = new ScheduleTrigger(scheduleBeforeStart ? ScheduleTrigger.DressHasStarted : ScheduleTrigger.ProductionHasStarted);

      ScheduleRefresh(order, seconds, trigger);
    }

    public void ScheduleRefresh(OrderModel order, int seconds, ScheduleTrigger trigger)
    {
      OrderSchedule schedule;
      var orderKey = order.OrderKey;
      // A new schedule is registered, subscribed to Disposed and persisted before its first delay
      // is added, so the stored list includes it even if no timer gets armed.
      if (!_orderSchedules.TryGetValue(orderKey, out schedule))
      {
        schedule = new OrderSchedule(order, Clock, Scheduler, MessageHub, Dumper);
        _orderSchedules.AddOrUpdate(orderKey, schedule, (key, value) => schedule);

        schedule.Disposed += OnScheduleDisposed;
        PersistOrdersWithActiveSchedules();
      }

      schedule.ScheduleRefresh(seconds, trigger);
    }

    /// <summary>
    /// Runs when a schedule disposes itself after its last refresh: the schedule is removed by its
    /// order key and unsubscribed, and the shorter list is persisted.
    /// </summary>
    private void OnScheduleDisposed(object sender, EventArgs e)
    {
      var schedule = (OrderSchedule)sender;

      OrderSchedule removed;
      _orderSchedules.TryRemove(schedule.Order.OrderKey, out removed);

      schedule.Disposed -= OnScheduleDisposed;

      PersistOrdersWithActiveSchedules();
    }

    public bool HasOrderSchedule(string orderKey)
    {
      return _orderSchedules.ContainsKey(orderKey);
    }

    /// <summary>
    /// Writes a snapshot of the dictionary under a fixed id, replacing the previous list; storage
    /// errors are logged at debug level and not rethrown, so scheduling goes on.
    /// </summary>
    private void PersistOrdersWithActiveSchedules()
    {
      try
      {
        using (var session = Persistence.OpenSession())
        {
          session.Store(new OrdersWithActiveSchedules
          {
            Orders = _orderSchedules
              .Select(kv => new OrderWithActiveSchedules
              {
                OrderKey = kv.Key,
                StoreArea = kv.Value.Order.StoreArea
              })
              .ToList()
          }, OrdersWithActiveSchedules.DocumentId);
          session.SaveChanges();
        }
      }
      catch (Exception e)
      {
        Logger.WriteDebug("There was an error persisting orders with active schedules", e);
      }
    }
  }
}
