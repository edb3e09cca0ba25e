namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
    /// <summary>
    /// The monitor state definition.
    /// </summary>
    public enum MonitorState
    {
        On = Enabled,  // name used by callers built against another version
        /// <summary> 
        /// The monitor state is enabled. 
        /// </summary>
        Enabled = 0,

        /// <summary> 
        /// The monitor state is scheduled. 
        /// Monitor cannot change the food safety configs.
        /// Only receive DraviDexCommands.
        /// </summary>
        Scheduled = 1,

        Off = Disabled,  // name used by callers built against another version
        /// <summary> 
        /// The monitor state is disabled. 
        /// Monitor cannot receive any of the commands.
        /// </summary>
        Disabled = 2,

        // Further values named by callers built against another version of this enum.
        Draining = 3,
        Disabling = 4,
        MonitorUnavailable = 5,
        NotConnected = 6
    }
}
