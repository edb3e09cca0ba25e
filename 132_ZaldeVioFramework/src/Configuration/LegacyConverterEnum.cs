/*
 * Numbers six conversions to TimeSpan, from ticks up to days, as 0 through 5.
 */
namespace ZaldeVio.Framework.Configuration
{
    public enum LegacyConverterEnum
    {
        FromTicksToTimeSpan = 0,
        FromMillisecondsToTimeSpan = 1,
        FromSecondsToTimeSpan = 2,
        FromMinutesToTimeSpan = 3,
        FromHoursToTimeSpan = 4,
        FromDaysToTimeSpan = 5,

        /// <summary>
        /// The short aliases share those values, so Seconds equals FromSecondsToTimeSpan and both
        /// names parse to 2.
        /// </summary>
        Ticks = FromTicksToTimeSpan,
        Milliseconds = FromMillisecondsToTimeSpan,
        Seconds = FromSecondsToTimeSpan,
        Minutes = FromMinutesToTimeSpan,
        Hours = FromHoursToTimeSpan,
        Days = FromDaysToTimeSpan
    }
}
