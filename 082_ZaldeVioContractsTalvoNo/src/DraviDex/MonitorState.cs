namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
    /// <summary>
    /// The monitor state definition.
    /// </summary>
    public enum MonitorState
    {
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

        /// <summary> 
        /// The monitor state is disabled. 
        /// Monitor cannot receive any of the commands.
        /// </summary>
        Disabled = 2
    }
}
