using ZaldeVio.Framework.Configuration;
using System.Collections.Generic;


namespace ZaldeVio.Contracts.PosContracts.StoreProfile.StoreHoursObjects
{
     /// <summary>
    /// Defines the opening and closing hour of the restaurant area
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class Hour : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the restaurant area that the operation hours needs will be configured
        /// </summary>
        public readonly StringParameter AreaName = new StringParameter("AreaName", "Defines the restaurant area that the operation hours needs will be configured");

        /// <summary>
        /// Defines the opening and closing time of a restaurant area for all days of week
        /// </summary>
        public ListSectionHolder<WeekDay> WeekDays = new ListSectionHolder<WeekDay>("WeekDays", "Defines the opening and closing time of a restaurant area for all weekdays") { DefaultElements = new List<WeekDay>() };

        /// <summary>
        /// Constructor
        /// </summary>
        public Hour() : base("Hour", "Defines the operation hours of a restaurant area")
        {
        }
    }

    /// <summary>
    /// Defines parameters that are responsible to manage the restaurant's availability hours.
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class StoreHours : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the operation hodurs of a restaurant area
        /// </summary>
        public ListSectionHolder<Hour> Hours = new ListSectionHolder<Hour>("Hours", "Defines the operation hours of a restaurant area") { DefaultElements = new List<Hour>() };

        /// <summary>
        /// Constructor
        /// </summary>
        public StoreHours() : base("StoreHours", "Defines parameters that are responsible to determine the opening and closing hours of the restaurant")
        {
        }
    }

    /// <summary>
    /// Defines the opening and closing time of a restaurant area for a certain weekday
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class WeekDay : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the day of the week.
        /// </summary>
        public readonly StringParameter Name;

        /// <summary>
        /// Defines if the restaurant area will be closed for the configured day of the week
        /// </summary>
        public readonly BooleanParameter Closed;

        /// <summary>
        /// Defines if the configured restaurant area will be open 24 hours on the configured day of the week
        /// </summary>
        public readonly BooleanParameter Open24Hrs;

        /// <summary>
        /// Defines the opening hour of the restaurant area on the configured day of the week
        /// </summary>
        public readonly TimeSpanParameter OpenTime;

        /// <summary>
        /// Defines the closing hour of the restaurant area on the configured day of the week
        /// </summary>
        public readonly TimeSpanParameter CloseTime;

        /// <summary>
        /// Constructor
        /// </summary>
        public WeekDay() : base("WeekDay", "Defines the opening and closing time of a restaurant area for a certain weekday.")
        {
            // Only English day names with an initial capital are listed as allowed values.
            Name = new StringParameter("Name", "Defines the day of the week.") { AllowedValues = new List<string> { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" } };
            // Closed and Open24Hrs are separate flags, and nothing here stops both from being set
            // at once.
            Closed = new BooleanParameter("Closed", "Defines if the restaurant area will be closed for the configured day of the week");
            Open24Hrs = new BooleanParameter("Open24Hrs", "Defines if the configured restaurant area will be open 24 hours on the configured day of the week");
            // OpenTime and CloseTime are independent values. This class does not check that
            // OpenTime comes before CloseTime, so a window that crosses midnight is not rejected
            // here.
            OpenTime = new TimeSpanParameter("OpenTime", "Defines the opening hour of the restaurant area on the configured day of the week");
            CloseTime = new TimeSpanParameter("CloseTime", "Defines the closing hour of the restaurant area on the configured day of the week");
        }
    }
}
