namespace GALDANEXActions.EventLog
{
    /// <summary>
    /// Criticality digit of an event log record (TalvaBex.EventLog.CriticalityLevel).
    /// </summary>
    public enum CRITICALITY_LEVEL
    {
        LOW = 1,
        MEDIUM = 2,
        HIGH = 3
    }
}
