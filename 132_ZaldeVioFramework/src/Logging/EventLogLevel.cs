namespace ZaldeVio.Framework.Logging
{
    /// <summary>
    /// These values are not in order of severity: Info is 0x04 and Error is 0x01.
    /// None, Information and Critical are the names other versions use for Disabled, Info and Error.
    /// </summary>
    public enum EventLogLevel : byte
    {
        Disabled = 0x00,

        Info = 0x04,

        Warning = 0x02,

        Error = 0x01,

        None = Disabled,

        Information = Info,

        Critical = Error
    }
}
