namespace ZaldeVio.Framework.Logging
{
    /// <summary>
    /// Lower values are more severe; Fatal is 0x01.
    /// </summary>
    public enum LogType : byte
    {
        Info = 0x08,

        Warning = 0x04,

        Error = 0x02,

        Fatal = 0x01
    }
}
