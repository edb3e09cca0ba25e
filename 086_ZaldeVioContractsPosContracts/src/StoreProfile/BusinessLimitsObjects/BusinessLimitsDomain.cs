using ZaldeVio.Framework.Configuration;
namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	
	/// <summary>
	/// Defines the breakfast start and stop time for weekdays and weekends
	/// </summary>
	/// <remarks>
	/// </remarks>
    public class Breakfast : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the breakfast start/stop time for the given service or facility on weekdays
        /// </summary>
        public WeekDay WeekDay = new WeekDay();

        /// <summary>
        /// Defines the breakfast start/stop time for the given service or facility on weekends
        /// </summary>
        public WeekEnd WeekEnd = new WeekEnd();

        /// <summary>
        /// Constructor
        /// </summary>
        public Breakfast()
            : base("Breakfast", "Defines breakfast start/stop time for weekdays/weekends")
        {
        }
    }

    /// <summary>
    /// Defines the breakfast start and stop time for weekdays and weekends
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class BreakfastDay : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the breakfast start time for weekdays/weekends. Use the 'HH: MM' format(from 00:00 to 23:59)
        /// </summary>
        public readonly TimeSpanParameter StartTime = new TimeSpanParameter("StartTime", "Defines the breakfast start time for weekdays/weekends. Use the 'HH: MM' format (from 00:00 to 23:59)");

        /// <summary>
        /// Defines the breakfast stop time for weekdays/weekends. Use the 'HH:MM' format(from 00:00 to 23:59)
        /// </summary>
        public readonly TimeSpanParameter StopTime = new TimeSpanParameter("StopTime", "Defines the breakfast stop time for weekdays/weekends. Use the 'HH:MM' format(from 00:00 to 23:59)");

        /// <summary>
        /// Constructor
        /// </summary>
        public BreakfastDay()
            : base("BreakfastDay", "Defines breakfast start/stop time for weekdays/weekends.")
        {
        }
    }
}
