/*
 * Declares the "StldDb" configuration section that drives the purge: how old an event record may
 * get before it is deleted, and the times of day at which the purge may start.
 */
using System;
using System.Collections.Generic;

using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.StldDb
{
    public class Config : ConfigurationSectionHolder
    {
        #region Fields

        /// <summary>
        /// Cutoff age for the purge, defaulting to 15 days and never below one day; it is read
        /// again at each timer firing.
        /// </summary>
        public readonly TimeSpanParameter DeleteRecordsOlderThan =
            new TimeSpanParameter("DeleteRecordsOlderThan", "The maximum age of stored records. Records older than this are purged.")
            {
                DefaultValue = TimeSpan.FromDays(15),
                MinValue = TimeSpan.FromDays(1)
            };

        /// <summary>
        /// When this list is unset or empty, the scheduler falls back to these defaults of 03:00
        /// and 15:00.
        /// </summary>
        public readonly ListSectionHolder<TimeToExecutePurgeConfig> TimesToExecutePurge =
            new ListSectionHolder<TimeToExecutePurgeConfig>("TimesToExecutePurge", "The specific times of the day to execute the purge of old records.")
            {
                DefaultElements = (new List<TimeToExecutePurgeConfig>
                {
                    new TimeToExecutePurgeConfig
                    {
                        TimeToExecutePurge = {DefaultValue = new Time(hour: 3, minute: 0, second: 0)}
                    },
                    new TimeToExecutePurgeConfig
                    {
                        TimeToExecutePurge = {DefaultValue = new Time(hour: 15, minute: 0, second: 0)}
                    }
                })
            };

        #endregion

        #region Constructors

        public Config() 
            : base("StldDb", "STLD Db Configuration Section")
        { }

        #endregion
    }
}
