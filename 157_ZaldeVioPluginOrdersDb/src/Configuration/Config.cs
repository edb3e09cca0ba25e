/*
 * Defines the settings for purging old stored sales: how old a sale may get, how often to check
 * for such sales, and a list of times of day at which a purge runs. Each setting carries its own
 * default, and both spans also set a lower bound. The purge times are a list of small sections,
 * each holding one time parameter. The list's default entries change the default time that each
 * entry's constructor sets.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.OrdersDb.Configuration
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly TimeSpanParameter DeleteSalesOlderThan;

        public readonly TimeSpanParameter CheckForOldSalesInterval;

        public readonly ListSectionHolder<TimeToExecutePurgeConfig> TimesToExecutePurge;

        public Config()
            : base("OrdersDb", "Orders DB Configuration Section")
        {
            DeleteSalesOlderThan = new TimeSpanParameter("DeleteSalesOlderThan", "The maximum age of stored sales. Sales older than this are purged.")
            {
                DefaultValue = TimeSpan.FromDays(15), MinValue = TimeSpan.FromDays(1)
            };

            CheckForOldSalesInterval = new TimeSpanParameter("CheckForOldSalesInterval",
                "The interval for checking for Sales older than the specified by the DeleteSalesOlderThan parameter")
            {
                DefaultValue = TimeSpan.FromDays(1), MinValue = TimeSpan.FromMinutes(1)
            };

            TimesToExecutePurge = new ListSectionHolder<TimeToExecutePurgeConfig>("TimesToExecutePurge",
                "The specific times of the day to execute the purge of old records.")
            {
                DefaultElements = new List<TimeToExecutePurgeConfig>
                {
                    new TimeToExecutePurgeConfig
                    {
                        // This nested initializer has no "new", so it sets DefaultValue on the
                        // TimeParameter that the entry's constructor already created, replacing
                        // its 3:00 default. The default list is therefore 2:00 and 14:00.
                        TimeToExecutePurge =
                        {
                            DefaultValue = new Time(2, 0, 0)
                        }
                    },
                    new TimeToExecutePurgeConfig
                    {
                        TimeToExecutePurge =
                        {
                            DefaultValue = new Time(14, 0, 0)
                        }
                    }
                }
            };
        }
    }

    public class TimeToExecutePurgeConfig : ConfigurationSectionHolder
    {
        public readonly TimeParameter TimeToExecutePurge;

        public TimeToExecutePurgeConfig()
            : base("TimeToExecutePurgeConfig", "Represents a specific time of the day in which the purge can be performed.")
        {
            // The 3:00 default applies only to entries that do not override it. Both default
            // entries in Config replace it.
            TimeToExecutePurge = new TimeParameter("TimeToExecutePurge", "The specific time of the day to execute the purge of old records.")
            {
                DefaultValue = new Time(3, 0, 0)
            };
        }
    }
}
