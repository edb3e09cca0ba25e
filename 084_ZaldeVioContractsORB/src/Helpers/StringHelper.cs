/*
 * Provides string helpers: expanding two-letter day abbreviations, naming a media file's type from
 * its ending, and parsing timestamps relative to Clock.
 */
using System;
using System.Globalization;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ORB.Helpers 
{
    public static class StringHelper 
    {
        public static string GetFullDayName(string days) 
        {
            // Replacements are case-sensitive and run in order, so "MoWe" becomes
            // "MondayWednesday".
            return days.Replace("Mo", "Monday").Replace("Tu", "Tuesday").Replace("We", "Wednesday").Replace("Th", "Thursday").Replace("Fr", "Friday").Replace("Sa", "Saturday").Replace("Su", "Sunday");
        }

        public static string GetMediaType(string media) 
        {
            var type = IsVideo(media) ? MediaType.Video : MediaType.Image;
            return Enum.GetName(typeof(MediaType), type);
        }

        private static bool IsVideo(string media)
        {
            // Only names ending in webm, in any case, count as video: "a.WEBM" is Video and
            // "a.mp4" is Image.
            return media.EndsWith("webm", StringComparison.CurrentCultureIgnoreCase);
        }

        public static DateTime ToDateTimeUtc(string value, string format = "yyyyMMdd HH:mm:ss")
        {
            var date = Clock.Now;
            try 
            {
                date = DateTime.ParseExact(value, format, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                // The parsed UTC value is shifted by DateTime.Now minus Clock.Now, so if Clock
                // runs one hour ahead the result moves one hour earlier. On a FormatException,
                // Clock.Now is returned.
                date = date.Add(DateTime.Now.Subtract(Clock.Now));
            }
            catch (FormatException) 
            {
            }

            return date;
        }
    }
}
