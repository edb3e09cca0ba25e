/*
 * Serves the current orders and delays the delivery of orders reported as ready. DeliverOrder
 * queues an item and arms a single scheduler timer when no shorter delay is pending. When the
 * timer fires, it sends a deliver command for its order, removes that order from the queue and
 * arms the timer again for the item the comparer ranks first. The queue, _lastSchedule and the
 * timer are shared by request threads and timer callbacks, and each change to them happens under
 * _timerMutex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;
using ZaldeVio.Plugin.ORB.Communicators;
using ZaldeVio.Plugin.ORB.Communicators.ToExtensionCommands;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using ZaldeVio.Plugin.ORB.Services.Order;

namespace ZaldeVio.Plugin.ORB.Controllers
{
    public class ORBController : ControllerBase
    {
        private readonly IClock _clock = SystemClock.Instance;

        [Import]
        internal OrbConfiguration OrbConfiguration;

        [Import]
        internal MiniOrbConfiguration MiniOrbConfiguration;

        [Import]
        internal IOrderService OrderService;

        [Import]
        internal ICommunicator Communicator;

        [Import(typeof(MessageHubToExtention))]
        internal IMessageHubHandler MessageHubHandler;

        [Import]
        internal IScheduler Scheduler;

        private ITimer _timer;

        private readonly object _timerMutex = new object();

        /// <summary>
        /// Order comes from ScheduleItemComparer; First() in the callback takes the item it ranks
        /// lowest.
        /// </summary>
        private readonly SortedSet<ScheduleItem> _schedules = new SortedSet<ScheduleItem>(new ScheduleItemComparer());

        /// <summary>
        /// Keeps track of the last schedule enabled
        /// </summary>
        private int _lastSchedule = int.MaxValue;

        private static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);

        [HttpGet]
        public Task<HttpResponseMessage> Get()
        {
            // Orders are serialized with Json.NET and parsed back into a JArray for the response
            // body.
            return RunAndResponseAsync(() => CreateResponse(HttpStatusCode.OK, JArray.Parse(JsonConvert.SerializeObject(OrderService.Orders))));
        }

        [HttpPost]
        public Task<HttpResponseMessage> DeliverOrder(DeliverOrderWrapper wrapper)
        {
            return RunAndResponseAsync(() =>
            {
                ScheduleRefresh(MiniOrbConfiguration.OrderReadyRemovalDelayInSeconds.Value, _clock.Now, wrapper);
                return CreateResponse(HttpStatusCode.OK, "OK");
            });
        }

        public void ScheduleRefresh(int seconds, DateTime dateTime, DeliverOrderWrapper wrapper)
        {
            lock (_timerMutex)
            {
                _schedules.Add(new ScheduleItem { Seconds = seconds, DeliverTime = dateTime, DeliverOrderWrapper = wrapper });

                // A timer with an equal or shorter delay is already armed, so the item is only
                // queued. Since every order uses the same configured delay, a second order waits
                // here until the first timer fires.
                if (_lastSchedule <= seconds)
                {
                    return;
                }

                _lastSchedule = seconds;

                SetTimer(seconds, _clock.Now, wrapper);
            }
        }

        private void SetTimer(int seconds, DateTime dateTime, DeliverOrderWrapper wrapper)
        {
            // ScheduleRefresh passes the current time, so with seconds = 30 this is now + 30 s −
            // now, about 30 s; the clamp keeps a negative span from reaching the scheduler.
            TimeSpan nextDue = _clock.Now.AddSeconds(seconds) - dateTime;

            if (nextDue < TimeSpan.Zero) nextDue = TimeSpan.Zero;

            // The timer is built with the action for the wrapper being scheduled; a timer of an
            // earlier item is replaced by one bound to this wrapper.
            DisposeTimer();
            _timer = Scheduler.CreateTimer(
                name: "BumpOrder " + wrapper.OrderKey,
                action: OnTimerTriggered(wrapper),
                dueTime: nextDue);
        }

        private Action OnTimerTriggered(DeliverOrderWrapper wrapper)
        {

            return () =>
            {
                try
                {
                    // ScheduleRefresh below takes this lock again; C# locks are reentrant on the
                    // same thread, so this does not deadlock.
                    lock (_timerMutex)
                    {
                        var command = new CommandDeliverOrder(MessageHubHandler, wrapper.OrderKey, OrbConfiguration.RestaurantArea.Value);
                        Communicator.ExecuteCommand(command);
                        Trace.Write($"Deliver Order Key: {wrapper.OrderKey}");
                        // Removes the queued item whose order was just served.
                        _schedules.RemoveWhere(e => e.DeliverOrderWrapper == wrapper);
                        // Resetting to int.MaxValue lets the following ScheduleRefresh pass its
                        // guard and arm a timer for the next item, due its full delay from now.
                        _lastSchedule = int.MaxValue;
                        if (_schedules.Count == 0)
                        {
                            DisposeTimer();
                        }
                        else
                        {
                            ScheduleRefresh(_schedules.First().Seconds, _schedules.First().DeliverTime, _schedules.First().DeliverOrderWrapper);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Errors are logged here so they do not escape the timer callback.
                    Logger.WriteDebug($"Method: {GetType().Name} - {exception.Message}", exception);
                }
            };
        }

        private void DisposeTimer()
        {
            if (_timer == null) return;

            _timer.Dispose();
            _timer = null;
        }
    }
}
