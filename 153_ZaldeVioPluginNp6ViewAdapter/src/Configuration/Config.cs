/*
 * Declares the plugin's configuration section as read-only parameter fields, each built in the
 * constructor with a name, a description, a default and sometimes a lower bound. The settings
 * cover the maximum age of stored views, how often to check for old views, a list of daily purge
 * times, and whether views are stored. Each purge time is its own small section holding one
 * time-of-day parameter.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.Np6ViewAdapter.Configuration
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly TimeSpanParameter DeleteViewsOlderThan;
        public readonly TimeSpanParameter CheckForOldViewsInterval;
        public readonly ListSectionHolder<TimeToExecutePurgeConfig> TimesToExecutePurge;
        public readonly BooleanParameter ShouldStoreViews;

        public Config() : base("Np6ViewAdapter", "NP6 View Adapter Configuration Section") {
            // Defaults to 15 days and declares a one-day lower bound.
            DeleteViewsOlderThan = new TimeSpanParameter("DeleteViewsOlderThan",
                "The maximum age of stored views. Views older than this are purged.") {
                DefaultValue = TimeSpan.FromDays(15),
                MinValue = TimeSpan.FromDays(1)
            };

            // Defaults to daily, with a declared lower bound of one minute.
            CheckForOldViewsInterval = new TimeSpanParameter("CheckForOldViewsInterval",
                "The interval for checking for Views older than the specified by the DeleteViewsOlderThan parameter.") {
                DefaultValue = TimeSpan.FromDays(1),
                MinValue = TimeSpan.FromMinutes(1)
            };

            // Supplies two default entries, so the purge times default to 2:30 and 14:30 rather
            // than the element default.
            TimesToExecutePurge = new ListSectionHolder<TimeToExecutePurgeConfig>(
                "TimesToExecutePurge", "The specific times of the day to execute the purge of old records.") {
                    DefaultElements = new List<TimeToExecutePurgeConfig> {
                        new TimeToExecutePurgeConfig {
                            // This nested initializer sets a property on the parameter object the
                            // element's constructor already created, so the readonly field is not
                            // reassigned.
                            TimeToExecutePurge = {DefaultValue = new Time(2, 30)}
                        },
                        new TimeToExecutePurgeConfig {
                            TimeToExecutePurge = {DefaultValue = new Time(14, 30)}
                        }
                    }
                };

            // Defaults to off.
            ShouldStoreViews = new BooleanParameter("ShouldStoreViews",
                "When enabled, will persist views on the plugin's database.") { DefaultValue = false };
        }
    }

    public class TimeToExecutePurgeConfig : ConfigurationSectionHolder
    {
        public readonly TimeParameter TimeToExecutePurge;
        
        public TimeToExecutePurgeConfig() : base("TimeToExecutePurgeConfig",
            "Represents a specific time of the day in which the purge can be performed.") {
            // The 3:00 default only holds for an element that does not override it, as both
            // default list entries do.
            TimeToExecutePurge = new TimeParameter("TimeToExecutePurge",
                "The specific time of the day to execute the purge of old records.") { DefaultValue = new Time(3, 0) };
        }
    }
}
