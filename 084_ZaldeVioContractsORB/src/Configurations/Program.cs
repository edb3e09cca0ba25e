/*
 * Describes when a schedule applies: the weekdays, a start and end time, and whether it is the
 * default schedule, each with a default from DefaultProgram. ScheduleConfig embeds one instance
 * under the name "Program", which is why the constructor takes a name and a description.
 */
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class Program : ConfigurationSectionHolder
    {
        public readonly DaysOfWeekParameter Days = new DaysOfWeekParameter("Days", "Days of Week to Schedule")
        {
            DefaultValue = DefaultProgram.Days
        };

        public readonly TimeParameter Start = new TimeParameter("Start", "Start Hour of Schedule")
        {
            DefaultValue = DefaultProgram.Start
        };

        public readonly TimeParameter End = new TimeParameter("End", "End Hour of Schedule")
        {
            DefaultValue = DefaultProgram.End
        };

        public readonly BooleanParameter IsDefault = new BooleanParameter("IsDefault", "Schedule is default")
        {
            DefaultValue = DefaultProgram.IsDefault
        };

        public Program(string name, string description) : base(name, description)
        {
        }
    }
}
