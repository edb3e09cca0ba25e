/*
 * Configuration element for one purge start time, used as the item type of the TimesToExecutePurge
 * list; each element defaults to 03:00.
 */
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.StldDb
{
    public class TimeToExecutePurgeConfig : ConfigurationSectionHolder
    {
        #region Fields

        /// <summary>
        /// Only the hour, minute and second are used when the next trigger is computed.
        /// </summary>
        public readonly TimeParameter TimeToExecutePurge =
            new TimeParameter("TimeToExecutePurge", "The specific time of the day to execute the purge of old records.")
            {
                DefaultValue = new Time(hour: 3, minute: 0, second: 0)
            };

        #endregion

        #region Constructors

        public TimeToExecutePurgeConfig()
            : base("TimeToExecutePurgeConfig", "Represents a specific time of the day in which the purge can be performed.")
        { }

        #endregion
    }
}
