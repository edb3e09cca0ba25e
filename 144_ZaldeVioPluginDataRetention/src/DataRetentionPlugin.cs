/*
 * Runs a data-retention cleanup for every installed plugin whose metadata carries
 * DataPurgeAttribute, archiving and then deleting records older than per-term periods. OnStart
 * wires three triggers to CleanupRoutine: a cyclic timer, an optional daily timer at a configured
 * time of day, and DataPurgeMessage notifications from the message hub. CleanupRoutine skips a run
 * when less than MinimumInterval has passed since the last completed one. Otherwise it purges all
 * matching plugins in parallel tasks and waits for them. Periods come from ResolvePluginPurge,
 * which starts from the global Config terms and applies any non-empty per-plugin overrides; the
 * Config classes below declare those settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.DataPurge;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.DataPurge;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;


namespace ZaldeVio.Plugin.DataRetention
{
    [InfrastructurePluginAttribute]
    public class DataRetentionPlugin : PluginBase, IDisposable
    {
        /// <summary>
        /// Settings are read on each cleanup, so edited periods take effect at the next run;
        /// OnStart also subscribes to changes of Cycle and DailyTime.
        /// </summary>
        internal Config Config = new Config();
        private ITimer _cycleTimer;
        /// <summary>
        /// Null until a daily time is configured, either at start or later through ResetDailyTimer.
        /// </summary>
        private ITimer _daylyTimer;


        /// <summary>
        /// UTC time at which the last cleanup finished; it starts as DateTime.MinValue, so the
        /// first trigger finds a very large elapsed time.
        /// </summary>
        private DateTime _lastPurge;


        [Import]
        internal IPersistence Persistence { get; set; }

        [Import]
        internal IDataPurge DataPurge { get; set; }


        [Import]
        internal IScheduler Scheduler { get; set; }

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        [Import]
        internal IMessageHub MessageHub { get; set; }

        [Import]
        internal ILogger Log { get; set; }


        /// <summary>
        /// Lazy query: each enumeration asks the microkernel again for installed plugins, keeps
        /// those with a DataPurgeAttribute, and pairs each plugin's short name with all of its
        /// attributes.
        /// </summary>
        internal IEnumerable<PluginPurgeMetadata> PluginsToPurge
        {
            get
            {
                return from plugin in Microkernel.GetInstalledPlugins()
                       where plugin.HasMetaDataAttribute<DataPurgeAttribute>()
                       select
                           new PluginPurgeMetadata
                           {
                               Name = plugin.ShortName,
                               PurgeEntities = plugin.GetMetaDataAttributes<DataPurgeAttribute>()
                           };
            }
        }

        /// <summary>
        /// Current local time of day truncated to whole seconds; the byte casts cannot overflow
        /// because hour, minute and second are all below 60.
        /// </summary>
        internal Time Now
        {
            get
            {
                var now = DateTime.Now;
                return new Time((byte) now.Hour, (byte) now.Minute, (byte) now.Second);
            }
        }


        /// <summary>
        /// The cyclic timer gets a zero due time and Cycle as its period. The daily timer is
        /// created only when DailyTime has a non-blank stored value, and the hub subscription is
        /// made last.
        /// </summary>
        public override void OnStart()
        {
            Config.CleanupPeriodicity.Cycle.ValueChanged += ResetCyclicTimer;
            Config.CleanupPeriodicity.DailyTime.ValueChanged += ResetDailyTimer;

            _cycleTimer = Scheduler.CreateTimer(
                "CyclicTimer",
                () => CleanupRoutine("Cyclic Timer"),
                TimeSpan.Zero,
                Config.CleanupPeriodicity.Cycle.Value);

            // A blank ValueString means no daily time was set, so only the cyclic timer and hub
            // messages trigger cleanup until ResetDailyTimer creates the timer.
            if (String.IsNullOrWhiteSpace(Config.CleanupPeriodicity.DailyTime.ValueString) == false)
            {
                _daylyTimer = CreateDailyTimer(Config.CleanupPeriodicity.DailyTime.Value);
            }

            // Any DataPurgeMessage on the default topic requests a cleanup, still subject to the
            // minimum interval.
            MessageHub.Subscribe<DataPurgeMessage>(DataPurgeMessage.DefaultTopic, MessageHubCallback);
        }

        public override void OnStop()
        {
            Dispose();
        }

        /// <summary>
        /// Restarts the cyclic timer with a zero due time and the new Cycle as its period; the
        /// resulting run still passes through the minimum-interval gate in CleanupRoutine.
        /// </summary>
        private void ResetCyclicTimer(object sender, ParameterChangedEventArgs<Parameter<TimeSpan>, TimeSpan> e)
        {
            _cycleTimer.Change(
                TimeSpan.Zero,
                e.NewValue);
        }

        private void ResetDailyTimer(object sender, ParameterChangedEventArgs<Parameter<Time>, Time> e)
        {
            // Recomputes the wait to the newly configured time of day. If no daily time was
            // configured in OnStart, the daily timer is created here.
            if (_daylyTimer == null)
            {
                _daylyTimer = CreateDailyTimer(e.NewValue);
                return;
            }

            // An existing timer is rescheduled to the next occurrence of the new time and repeats
            // every 24 hours.
            _daylyTimer.Change(
                GetDueTimeOfTheDayToPurge(Now, e.NewValue),
                TimeSpan.FromHours(24));
        }

        /// <summary>
        /// First fire at the next occurrence of dailyTime, then every 24 hours.
        /// </summary>
        private ITimer CreateDailyTimer(Time dailyTime)
        {
            return Scheduler.CreateTimer(
                "DailyTimer",
                () => CleanupRoutine("Daily Timer"),
                GetDueTimeOfTheDayToPurge(Now, dailyTime),
                TimeSpan.FromHours(24));
        }

        /// <summary>
        /// Returns the wait from now until the next occurrence of configuredTime, from zero to just
        /// under 24 hours. Example: now 23:00:00 and configured 01:30:00; destination today at
        /// 01:30 lies before now, so it moves to tomorrow and the result is 2h30m.
        /// </summary>
        internal TimeSpan GetDueTimeOfTheDayToPurge(Time now, Time configuredTime)
        {
            // Only the date comes from the clock; the time of day comes from the now argument.
            var due = new DateTime(DateTime.Now.Year,
                DateTime.Now.Month,
                DateTime.Now.Day,
                now.Hour, now.Minute, now.Second);

            var destination =
                due.Date.AddHours(configuredTime.Hour)
                    .AddMinutes(configuredTime.Minute)
                    .AddSeconds(configuredTime.Second);

            // Strictly greater, so a configured time equal to now yields zero rather than 24
            // hours.
            if (due > destination)
                destination = destination.AddDays(1);

            return destination - due;
        }

        private void MessageHubCallback(DataPurgeMessage message)
        {
            CleanupRoutine("Message Hub");
        }

        /// <summary>
        /// fromWho only labels the debug log entry.
        /// </summary>
        private void CleanupRoutine(string fromWho)
        {
            // Runs only when the time elapsed since _lastPurge is at least MinimumInterval; for
            // example, with 12 hours, a hub message arriving 3 hours after a completed run is
            // ignored.
            if ((Config.CleanupPeriodicity.MinimumInterval.Value).CompareTo(DateTime.UtcNow - _lastPurge) <= 0)
            {
                Log.WriteDebug("Cleanup routine triggered by {0}".Fmt(fromWho));

                // One task per plugin, all running concurrently. WaitAll blocks the triggering
                // caller until every plugin finishes; if any task throws, it raises an
                // AggregateException and _lastPurge is not updated.
                Task.WaitAll(PluginsToPurge.Select(plugin => TaskEx.Run(() =>
                {
                    // Attributes are split by Term; these Where queries are lazy and are evaluated
                    // by Any and again during the purge.
                    var shortTermPurgeList = plugin.PurgeEntities.Where(e => (e.Term == Term.Short));
                    var midTermPurgeList = plugin.PurgeEntities.Where(e => (e.Term == Term.Mid));
                    var longTermPurgeList = plugin.PurgeEntities.Where(e => (e.Term == Term.Long));

                    // Resolved once per plugin, so all three terms use the same configuration
                    // snapshot.
                    var pluginTerms = ResolvePluginPurge(plugin.Name);

                    // A term is processed only if the plugin declares at least one attribute for
                    // it. The purge covers only that term's attributes, using that term's periods.
                    if (shortTermPurgeList.Any())
                    {
                        var shortTermPlugin = new PluginPurgeMetadata { Name = plugin.Name, PurgeEntities = shortTermPurgeList };
                        // Within each term Archive runs before Delete; the returned counts are
                        // discarded.
                        PurgePluginsData(shortTermPlugin, pluginTerms.ShortTerm.Archive, DataPurge.Archive);
                        PurgePluginsData(shortTermPlugin, pluginTerms.ShortTerm.Delete, DataPurge.Delete);
                    }

                    if (midTermPurgeList.Any())
                    {
                        var midTermPlugin = new PluginPurgeMetadata { Name = plugin.Name, PurgeEntities = midTermPurgeList };
                        PurgePluginsData(midTermPlugin, pluginTerms.MidTerm.Archive, DataPurge.Archive);
                        PurgePluginsData(midTermPlugin, pluginTerms.MidTerm.Delete, DataPurge.Delete);
                    }

                    if (longTermPurgeList.Any())
                    {
                        var longTermPlugin = new PluginPurgeMetadata { Name = plugin.Name, PurgeEntities = longTermPurgeList };
                        PurgePluginsData(longTermPlugin, pluginTerms.LongTerm.Archive, DataPurge.Archive);
                        PurgePluginsData(longTermPlugin, pluginTerms.LongTerm.Delete, DataPurge.Delete);
                    }
                })).ToArray());

                _lastPurge = DateTime.UtcNow;
            }
        }


        /// <summary>
        /// Returns the total count reported by purgeFunc, which receives the plugin name, the
        /// retention period and an entity name.
        /// </summary>
        private static int PurgePluginsData(PluginPurgeMetadata plugin, TimeSpan periodToKeep,
            Func<string, TimeSpan, string, int> purgeFunc)
        {
            // If any attribute has no Entity, the plugin is handled with one call that passes an
            // empty entity name, instead of one call per entity.
            var anyEntity = plugin.PurgeEntities.Any(e => (e.Entity == null));
            if (anyEntity == false)
            {
                // Sums the counts returned by the purge function across every attribute in the
                // given metadata.
                return
                    plugin.PurgeEntities.Sum(
                        entity => purgeFunc(plugin.Name, periodToKeep, entity.Entity.Name));
            }
            else
            {
                return purgeFunc(
                    plugin.Name,
                    periodToKeep,
                    "");
            }
        }


        /// <summary>
        /// Builds archive and delete periods for the three terms. Global Config values come first;
        /// each per-plugin value whose stored string is non-empty then replaces the matching global
        /// one. A plugin entry may therefore override only some periods.
        /// </summary>
        internal PluginTerms ResolvePluginPurge(string pluginName)
        {
            var shortTermDeletePeriod = Config.ShortTerm.Delete.Value;
            var shortTermArchivePeriod = Config.ShortTerm.Archive.Value;
            var midTermDeletePeriod = Config.MidTerm.Delete.Value;
            var midTermArchivePeriod = Config.MidTerm.Archive.Value;
            var longTermDeletePeriod = Config.LongTerm.Delete.Value;
            var longTermArchivePeriod = Config.LongTerm.Archive.Value;

            // The name match is exact and case-sensitive; with duplicate entries for one plugin,
            // First picks the earliest in the list.
            if (Config.PluginsDataRetentionList.Any(e => (e.PluginName).Value == pluginName))
            {
                var pluginConfigRetentionData =
                    Config.PluginsDataRetentionList.Elements.First(e => (e.PluginName.Value == pluginName));

                if (pluginConfigRetentionData != null)
                {
                    if (String.IsNullOrEmpty(pluginConfigRetentionData.ShortTerm.Delete.ValueString) == false)
                        shortTermDeletePeriod = (pluginConfigRetentionData.ShortTerm.Delete).Value;
                    if (String.IsNullOrEmpty(pluginConfigRetentionData.ShortTerm.Archive.ValueString) == false)
                        shortTermArchivePeriod = (pluginConfigRetentionData.ShortTerm.Archive).Value;

                    if (String.IsNullOrEmpty(pluginConfigRetentionData.MidTerm.Delete.ValueString) == false)
                        midTermDeletePeriod = (pluginConfigRetentionData.MidTerm.Delete).Value;
                    if (String.IsNullOrEmpty(pluginConfigRetentionData.MidTerm.Archive.ValueString) == false)
                        midTermArchivePeriod = (pluginConfigRetentionData.MidTerm.Archive).Value;

                    if (String.IsNullOrEmpty(pluginConfigRetentionData.LongTerm.Delete.ValueString) == false)
                        longTermDeletePeriod = (pluginConfigRetentionData.LongTerm.Delete).Value;
                    if (String.IsNullOrEmpty(pluginConfigRetentionData.LongTerm.Archive.ValueString) == false)
                        longTermArchivePeriod = (pluginConfigRetentionData.LongTerm.Archive).Value;
                }
            }

            return new PluginTerms
            {
                ShortTerm = new PurgeOperationTimes
                {
                    Archive = shortTermArchivePeriod,
                    Delete = shortTermDeletePeriod,
                },
                MidTerm = new PurgeOperationTimes
                {
                    Archive = midTermArchivePeriod,
                    Delete = midTermDeletePeriod,
                },
                LongTerm = new PurgeOperationTimes
                {
                    Archive = longTermArchivePeriod,
                    Delete = longTermDeletePeriod,
                },
            };
        }


        #region IDisposable

        /// <summary>
        /// Disposes both timers and clears the fields, so a repeated call finds nulls and leaves
        /// the timers alone; OnStop calls it.
        /// </summary>
        public void Dispose()
        {
            if (_cycleTimer != null)
                _cycleTimer.Dispose();
            _cycleTimer = null;

            if (_daylyTimer != null)
                _daylyTimer.Dispose();
            _daylyTimer = null;
        }

        #endregion
    }

    /// <summary>
    /// Root settings section named DataRetention: when and how often cleanup runs, the global term
    /// periods, and a list of per-plugin overrides.
    /// </summary>
    public class Config : ConfigurationSectionHolder
    {
        public CleanupPeriodicityConfig CleanupPeriodicity = new CleanupPeriodicityConfig();

        public TermConfig ShortTerm = new TermConfig("ShortTerm", "Global short-term period for data retention");
        public TermConfig MidTerm = new TermConfig("MidTerm", "Global mid-term period for data retention");
        public TermConfig LongTerm = new TermConfig("LongTerm", "Global long-term period for data retention");

        public ListSectionHolder<PluginDataRetentionConfig>
            PluginsDataRetentionList =
                new ListSectionHolder<PluginDataRetentionConfig>("PluginsDataRetention",
                    "Data retention configuration specific for each plugin");

        public Config() : base("DataRetention", "Configure the Data Retention Plugin")
        {
        }
    }

    public class CleanupPeriodicityConfig : ConfigurationSectionHolder
    {
        /// <summary>
        /// MinimumInterval defaults to 12 hours with a floor of one minute and gates every trigger;
        /// Cycle also defaults to 12 hours.
        /// </summary>
        public readonly TimeSpanParameter MinimumInterval;
        public readonly TimeSpanParameter Cycle;
        public readonly TimeParameter DailyTime;

        public CleanupPeriodicityConfig()
            : base("CleanupPeriodicity", "Configures how often the cleanup routine will be executed")
        {
            MinimumInterval = new TimeSpanParameter("MinimumInterval", "Minimum interval between cleanups")
            {
                MinValue = TimeSpan.FromMinutes(1),
                DefaultValue = TimeSpan.FromHours(12)
            };

            Cycle = new TimeSpanParameter("Cycle", "Run the cleanup routine every X minutes")
            {
                DefaultValue = TimeSpan.FromHours(12),
            };


            DailyTime = new TimeParameter("DailyTime", "Run the cleanup routine every day at X PM")
            {
                DefaultValue = Time.Parse("00:00:00"),
            };
        }
    }

    /// <summary>
    /// One term's pair of retention ages; by default data older than 60 days is archived and data
    /// older than 120 days is deleted.
    /// </summary>
    public class TermConfig : ConfigurationSectionHolder
    {
        public TimeSpanParameter Archive = new TimeSpanParameter("Archive", "Archive documents older than");
        public TimeSpanParameter Delete = new TimeSpanParameter("Delete", "Delete documents older than");

        public TermConfig(string name, string description) : base(name, description)
        {
            Archive.DefaultValue = TimeSpan.FromDays(60);
            Delete.DefaultValue = TimeSpan.FromDays(120);
        }
    }

    public class PluginDataRetentionConfig : ConfigurationSectionHolder
    {
        /// <summary>
        /// Compared by ResolvePluginPurge against the plugin's ShortName, as carried in
        /// PluginPurgeMetadata.Name.
        /// </summary>
        public StringParameter PluginName = new StringParameter("PluginName",
            "Name of the plugin to override the retention configuration");

        public TermConfig ShortTerm = new TermConfig("ShortTerm", "Plugin-specific short-term period for data retention");
        public TermConfig MidTerm = new TermConfig("MidTerm", "Plugin-specific mid-term period for data retention");
        public TermConfig LongTerm = new TermConfig("LongTerm", "Plugin-specific long-term period for data retention");


        public PluginDataRetentionConfig()
            : base("PluginDataRetention", "Plugin-specific configuration for data retention ")
        {
        }
    }

    /// <summary>
    /// Pairs a plugin's short name with DataPurgeAttribute entries; CleanupRoutine also builds
    /// per-term instances holding only one term's attributes.
    /// </summary>
    public class PluginPurgeMetadata
    {
        public string Name { get; set; }
        public IEnumerable<DataPurgeAttribute> PurgeEntities { get; set; }
    }

    /// <summary>
    /// Result of ResolvePluginPurge: the effective archive and delete periods for each term.
    /// </summary>
    public class PluginTerms
    {
        public PurgeOperationTimes ShortTerm { get; set; }

        public PurgeOperationTimes MidTerm { get; set; }

        public PurgeOperationTimes LongTerm { get; set; }
    }

    public class PurgeOperationTimes
    {
        public TimeSpan Archive { get; set; }
        public TimeSpan Delete { get; set; }
    }
}
