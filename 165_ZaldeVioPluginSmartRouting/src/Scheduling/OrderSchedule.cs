/*
 * Keeps the pending refresh delays for one order and arms a single timer for the earliest delay
 * that can be measured from a start time the order already has. Callers add delays through
 * ScheduleRefresh. When the timer fires, a RefreshOrderMessage is published, the fired delay is
 * dropped and the next one is armed. Once no delays remain, the schedule disposes itself and
 * raises Disposed. Changes to the set and the timer in ScheduleRefresh and OnTimerTriggered happen
 * under _timerMutex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Scheduling
{
  public class OrderSchedule : IDisposable
  {
    private ITimer _timer;
    private readonly IScheduler _scheduler;
    private readonly IMessageHub _messageHub;
    private readonly IDumper _dumper;
    private readonly IClock _clock;

    public event EventHandler Disposed;

    public OrderModel Order { get; set; }

    /// <summary>
    /// Ordered by Seconds only, so an item with the same Seconds but another trigger counts as
    /// equal and is not added.
    /// </summary>
    private readonly SortedSet<ScheduleItem> _schedules = new SortedSet<ScheduleItem>(
      new ScheduleItemComparer());

    /// <summary>
    /// Delay the timer is currently armed for; int.MaxValue means none is armed, so any new delay
    /// counts as earlier.
    /// </summary>
    private int _lastSchedule = int.MaxValue;
    private readonly object _timerMutex = new object();
    static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);

    public OrderSchedule(OrderModel order, IClock clock, IScheduler scheduler, IMessageHub messageHub, IDumper dumper)
    {
      Order = order;
      _clock = clock;
      _scheduler = scheduler;
      _messageHub = messageHub;
      _dumper = dumper;
    }

    public class ScheduleItem
    {
      public int Seconds { get; set; }
      public ScheduleTrigger ScheduleTrigger { get; set; }
    }

    /// <summary>
    /// Every delay is kept in the set, but the timer is only re-armed when the order has started in
    /// some way and the new delay is shorter than the armed one; otherwise the delay waits until an
    /// earlier one fires.
    /// </summary>
    public void ScheduleRefresh(int seconds, ScheduleTrigger trigger)
    {
      lock (_timerMutex)
      {
        _schedules.Add(new ScheduleItem {Seconds = seconds, ScheduleTrigger = trigger});

        if (Order.ProductionHasStarted || Order.DressHasStarted || Order.FirstHighestCooktimeProteinStartTimeIsSet)
        {
          if (_lastSchedule > seconds)
          {
            SetTimer(seconds, trigger);
          }
        }
      }
    }

    private void SetTimer(int seconds, ScheduleTrigger trigger)
    {
      var dressReleaseTime = Order.DressReleaseTime;
      var productionStartTime = Order.ProductionStartTime;
      var firstHighestProteinStartTime = Order.FirstHighestCooktimeProteinStartTime;

      // When LanrarelResetQty is positive, the time is always measured from production start, whatever
      // trigger was requested.
      if (Order.LanrarelResetQty > 0)
        trigger = ScheduleTrigger.ProductionHasStarted;

      DateTime triggeringTime = default(DateTime);
      switch (trigger)
      {
        case ScheduleTrigger.FirstHighestCookingTimeProteinStarted:
          if (firstHighestProteinStartTime != null) triggeringTime = (DateTime) firstHighestProteinStartTime;
          break;
        case ScheduleTrigger.DressHasStarted:
          if (dressReleaseTime != null) triggeringTime = (DateTime) dressReleaseTime;
          break;
        case ScheduleTrigger.ProductionHasStarted:
          if (productionStartTime != null) triggeringTime = (DateTime) productionStartTime;
          break;
      }

      // A trigger whose start time is not set, or a value that matches no case, leaves both the
      // timer and _lastSchedule unchanged.
      if (triggeringTime == default(DateTime))
        return;

      _lastSchedule = seconds;

      _dumper.StartEvent(Order.OrderKey, 0, "ScheduleRefresh");

      // Example: a start at 12:00:00 with 90 seconds and a clock at 12:01:00 gives 30 seconds; at
      // 12:02:00 the result would be -30, so it is clamped and the refresh fires at once.
      var dueTime = triggeringTime.AddSeconds(seconds) - _clock.UtcNow;
      if (dueTime < TimeSpan.Zero)
        dueTime = TimeSpan.Zero;

      if (_timer == null)
      {
        _timer = _scheduler.CreateTimer("Refresh timer for order " + Order.OrderKey, OnTimerTriggered, dueTime);
      }
      else
      {
        // The infinite period keeps the reused timer to one firing per arming.
        _timer.Change(dueTime, Infinite);
      }

      _dumper.EndEvent(Order.OrderKey, 0, null, "Scheduled an order refresh to happen in {0:0.00} seconds".Fmt(dueTime.TotalSeconds));
    }

    private void OnTimerTriggered()
    {
      lock (_timerMutex)
      {
        _dumper.StartEvent(Order.OrderKey, 0, "TriggerRefresh");

        _messageHub.PublishAsync(new RefreshOrderMessage
        {
          OrderKey = Order.OrderKey,
          StoreArea = Order.StoreArea
        });

        // The lock is entered again by ScheduleRefresh below, which Monitor allows on the same
        // thread; re-adding the first item changes nothing, because an equal item is already in
        // the set.
        _schedules.RemoveWhere(a => a.Seconds == _lastSchedule);
        _lastSchedule = int.MaxValue;

        if (_schedules.Count == 0)
          Dispose();
        else
        {
          ScheduleRefresh(_schedules.First().Seconds, _schedules.First().ScheduleTrigger);
        }

        _dumper.EndEvent(Order.OrderKey, 0, null, "Trigerred order refresh");
      }
    }

    /// <summary>
    /// Returns the live set, not a copy.
    /// </summary>
    public SortedSet<ScheduleItem> GetSchedules()
    {
      return _schedules;
    }

    public void Dispose()
    {
      if (_timer != null)
      {
        _timer.Dispose();
        _timer = null;
      }

      if (Disposed != null)
        Disposed(this, new EventArgs());
    }

    public class ScheduleItemComparer : IComparer<ScheduleItem>
    {
      public int Compare(ScheduleItem x, ScheduleItem y)
      {
        return x.Seconds.CompareTo(y.Seconds);
      }
    }
  }
}
