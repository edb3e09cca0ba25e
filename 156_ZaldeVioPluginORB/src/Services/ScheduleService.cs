/*
 * Tracks which configured ORB schedule applies now and forwards a message when it changes. Start
 * picks the current schedule and starts a timer at the configured check interval; each tick
 * recomputes it and, when a different non-null schedule is found, stores it and forwards its
 * parsed message through the front-end hub. The last schedule matching today's day and time wins,
 * falling back to the last default one.
 */
using ZaldeVio.Contracts.ORB;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.ORB.Configuration;
using ZaldeVio.Plugin.ORB.Schedule;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.ORB.Services
{
    [Export(typeof(IScheduleService))]
    public class ScheduleService : IScheduleService
    {
        /// <summary>
        /// The schedule.
        /// </summary>
        [Import]
        internal IOrbSchedule Schedule;

        /// <summary>
        /// The message hub.
        /// </summary>
        [Import(typeof(MessageHubToFrontEnd))]
        internal IMessageHubHandler MessageHub;

        /// <summary>
        /// The ORB configuration.
        /// </summary>
        [Import]
        internal OrbConfiguration Configuration;

        /// <summary>
        /// The way of work configuration.
        /// </summary>
        [Import]
        internal WayOfWorkConfig WayOfWorkConfiguration;

        /// <summary>
        /// The schedule parser.
        /// </summary>
        [Import]
        internal IScheduleParser ScheduleParser;

        /// <summary>
        /// Gets the current schedule loaded.
        /// </summary>
        /// <value>
        /// The current schedule.
        /// </value>
        public ScheduleConfig CurrentSchedule { get; internal set; }

        /// <summary>
        /// Starts the Schedule service.
        /// </summary>
        public void Start()
        {
            // The initial schedule is stored without sending a message; only later changes are
            // forwarded.
            CurrentSchedule = CalculateTheCurrentSchedule();
            var intervalInMilliseconds = WayOfWorkConfiguration.TimeCheckSchedule.Value;
            Schedule.Create(intervalInMilliseconds, VerifyIfChangeConfiguration).Start();
        }

        private void VerifyIfChangeConfiguration()
        {
            var nextSchedule = CalculateTheCurrentSchedule();
            // A null result keeps the previous schedule rather than clearing it.
            if (CurrentSchedule == nextSchedule || nextSchedule == null)
            {
                return;
            }
            CurrentSchedule = nextSchedule;

            var message = ScheduleParser.Parser(CurrentSchedule);
            MessageHub.ForwardMessage(message);
        }

        private ScheduleConfig CalculateTheCurrentSchedule()
        {
           // LastOrDefault makes later entries win when several schedules match.
           return Configuration.Schedules.LastOrDefault(IsCurrentScheduler) ?? Configuration.Schedules.LastOrDefault(IsDefaultSchedule);
        }

        private bool IsDefaultSchedule(ScheduleConfig scheduleConfig)
        {
            return scheduleConfig.Program.IsDefault.Value;
        }
        private bool IsCurrentScheduler(ScheduleConfig scheduleConfig)
        {
            return scheduleConfig.Program.Days.Value.HasFlag(ToDaysOfWeek(Clock.Now.DayOfWeek)) &&
                   NowShouldBeGreaterOrEqualTo(scheduleConfig.Program.Start.Value) &&
                   NowShouldBeLessOrEqualTo(scheduleConfig.Program.End.Value);
        }

        private static DaysOfWeek ToDaysOfWeek(DayOfWeek day)
        {
            // Maps DayOfWeek to the DaysOfWeek flag with the same member name, e.g. Monday to
            // DaysOfWeek.Monday.
            Enum.TryParse(day.ToString(), out DaysOfWeek daysOfWeek);
            return daysOfWeek;
        }

        private bool NowShouldBeGreaterOrEqualTo(Time time)
        {
            // Builds today's date at the configured hour and minute and checks it is not after
            // now: start 09:30 at 10:00 gives -30 minutes, so true.
            var now = Clock.Now.Date;
            now = now.AddHours(time.Hour);
            now = now.AddMinutes(time.Minute);
            var diff = now.Subtract(Clock.Now);
            return diff.TotalMinutes <= 0;
        }

        private bool NowShouldBeLessOrEqualTo(Time time)
        {
            // True while the end time has not passed: end 22:00 at 21:59 gives +1 minute. Both
            // checks use today's date, so a window whose start is after its end never matches.
            var now = Clock.Now.Date;
            now = now.AddHours(time.Hour);
            now = now.AddMinutes(time.Minute);
            var diff = now.Subtract(Clock.Now);
            return diff.TotalMinutes >= 0;
        }
    }
}
