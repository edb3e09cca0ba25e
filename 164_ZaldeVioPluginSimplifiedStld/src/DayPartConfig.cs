/*
 * Maps a time of day to the name of a configured day part. DayPartConfig holds a list of DayPart
 * sections, each with a name and its own list of DayPartItem periods. GetDayPart asks each DayPart
 * in list order whether any of its items covers the time, and returns the first match's name. The
 * lookup compares times only: WeekDay is limited to lowercase day names, but Contains does not
 * read it.
 */
using System;
using ZaldeVio.Framework.Configuration;
using System.Linq;

namespace ZaldeVio.Plugin.SimplifiedStld 
{
    public class DayPartConfig : ConfigurationSectionHolder 
    {
        public readonly ListSectionHolder<DayPart> DayParts = new ListSectionHolder<DayPart>("DayPart", "A list of DayPart objects");

        public DayPartConfig() : base("DayPartTable", "table with all configured DayParts") 
        { }

        /// <summary>
        /// Returns an empty string when no day part matches. When day parts overlap, the one listed
        /// first wins.
        /// </summary>
        public string GetDayPart(TimeSpan time) 
        {
            var first = DayParts.Elements.FirstOrDefault(item => item.Contains(time));
            return first == null ? "" : first.Name.Value;
        }
    }

    public class DayPart : ConfigurationSectionHolder 
    {
        public readonly StringParameter Name = new StringParameter("Name", "DayPart name");

        public readonly ListSectionHolder<DayPartItem> Items = new ListSectionHolder<DayPartItem>("DayPartItem", "a list of DayPartItem objects");

        public DayPart() : base("DayPart", "A DayPart with all weekdays configured")
        { }

        public bool Contains(TimeSpan time) 
        {
            // True as soon as any one period covers the time. A day part with no items never
            // matches.
            return Items.Elements.Any(item => item.Contains(time));
        }
    }

    public class DayPartItem : ConfigurationSectionHolder 
    {
        public readonly StringParameter WeekDay = new StringParameter("WeekDay", "Week day for this period")
        {
            AllowedValues = new [] { "monday", "tuesday", "wednesday", "thursday", "friday", "saturday", "sunday" }
        };

        public readonly TimeSpanParameter Start = new TimeSpanParameter("Start", "start time for this period, inclusive");

        public readonly TimeSpanParameter End = new TimeSpanParameter("End", "end time for this period, exclusive");

        public DayPartItem() : base("DayPartItem", "a single period from the DayPart")
        { }

        public bool Contains(TimeSpan time) 
        {
            // Half-open interval: Start is inclusive and End is exclusive. With Start 06:00 and
            // End 10:30, both 06:00 and 10:29:59 match, but 10:30 does not. A period whose End is
            // not after Start, such as 22:00 to 02:00, matches no time at all.
            return time.CompareTo(this.Start.Value) >= 0 && time.CompareTo(this.End.Value) < 0;
        }
    }
}
