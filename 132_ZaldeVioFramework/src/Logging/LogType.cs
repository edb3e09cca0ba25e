namespace ZaldeVio.Framework.Logging
{
    /// <summary>
    /// Lower values are more severe; Fatal is 0x01.
    /// The names after the first four are the ones other versions of the plugins and the
    /// microkernel use; each stands for the severity it means. Debug is below Info.
    /// </summary>
    public enum LogType : byte
    {
        Info = 0x08,

        Warning = 0x04,

        Error = 0x02,

        Fatal = 0x01,

        Debug = 0x10,

        DEBUG = Debug,
        Trace = Debug,

        Information = Info,
        Informational = Info,
        InformationalLog = Info,
        Normal = Info,
        Message = Info,
        CustomEventLog = Info,

        Warn = Warning,

        ErrorLog = Error,
        UserVisibleErrorLog = Error,
        Severe = Error,
        Safe = Error,
        Exception = Error,
        Failure = Error,
        FileAndEventLog = Error,
        Diagnostics = Error,
        Microkernel = Error,

        Critical = Fatal,
        FatalErrorLog = Fatal
    }
}
