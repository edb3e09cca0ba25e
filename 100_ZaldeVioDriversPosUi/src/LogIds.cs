namespace ZaldeVio.Drivers.Pos.Ui
{
    /// <summary>
    /// The log ids Np6Logger passes to the native logger, by the names it uses for LogTable's entries.
    /// </summary>
    public enum LogIds
    {
        LogIDDebugging = LogTable.Zaldevioguidefaultdebuglog,
        LogIDInformation = LogTable.Zaldevioguidefaultinfolog,
        LogIDWarning = LogTable.Zaldevioguidefaultwarninglog,
        LogIDError = LogTable.Zaldevioguidefaulterrorlog
    }
}
