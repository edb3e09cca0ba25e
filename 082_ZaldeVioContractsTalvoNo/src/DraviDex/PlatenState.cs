namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
    /// <summary>
    /// The platen state definition.
    /// </summary>
    public enum PlatenState
    {
        Active = Enabled,  // name used by callers built against another version
        Available = Enabled,  // name used by callers built against another version
        /// <summary> The platen state is enabled. </summary>
        Enabled = 0,

        /// <summary> The platen state is scheduled. the platen cannot change its food safety config. </summary>
        Scheduled = 1,

        /// <summary> The platen state is disabled. the platen lose its connection. </summary>
        Disabled = 2,

        /// <summary> The platen state is none. the platen doesn't exist. </summary>
        None = 3,

        /// <summary> The platen state is updating its food safety config. the platen changes its food safety config. </summary>
        Updating = 4,

        // Further values named by callers built against another version of this enum.
        Unavailable = 5,
        Bypassed = 6,
        Disabling = 7,
        Error = 8,
        Draining = 9,
        Killed = 10
    }
}
