/*
 * Declares the WAYOFWORK configuration section: a monitor type string, three lists of TypeAllowed
 * entries, a flag and an int interval, each registered under a key and a description through the
 * ConfigurationSectionHolder base. Fields are readonly and are set once in the constructor, so
 * callers read their values rather than replace them. IsMiniOrb compares the monitor type against
 * the MiniOrb constant.
 */
namespace ZaldeVio.Contracts.ORB.Configurations
{
    using DefaultParameters;
    using Framework.Configuration;

    public class WayOfWorkConfig : ConfigurationSectionHolder
    {
        public readonly StringParameter MonitorType;
        public readonly ListSectionHolder<TypeAllowed> PodAllowed;
        public readonly ListSectionHolder<TypeAllowed> PosAllowed;
        public readonly ListSectionHolder<TypeAllowed> RemPodAllowed;
        public readonly BooleanParameter DisplayDeliverEarlyOnOrb;
        public readonly IntParameter TimeCheckSchedule;
        public WayOfWorkConfig()
            : base("WAYOFWORK", "WayOfWork Configurations")
        {
            MonitorType = new StringParameter("MonitorType", "Monitor Type") { DefaultValue = DefaultWayOfWork.MonitorType };
            PodAllowed = new ListSectionHolder<TypeAllowed>("PodAllowed", "Show Pod Allowed");
            PosAllowed = new ListSectionHolder<TypeAllowed>("PosAllowed", "Show Pos Allowed");
            RemPodAllowed = new ListSectionHolder<TypeAllowed>("RemPodAllowed", "Show Rem Pod Allowed");
            DisplayDeliverEarlyOnOrb = new BooleanParameter("DisplayDeliverEarlyOnOrb", "Show Display Deliver Early On Orb") { DefaultValue = true };
            TimeCheckSchedule = new IntParameter("TimeCheckSchedule", "Time of check the change of scheduler") { DefaultValue = 60000 };
        }

        public bool IsMiniOrb()
        {
            return MonitorTypeIs(Constants.MonitorTypes.Miniorb);
        }

        private bool MonitorTypeIs(string value)
        {
            // The comparison ignores case, so "miniorb" or "MiniOrb" counts as a MiniOrb, while
            // the default "regular" does not.
            return MonitorType.Value.Equals(value, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
