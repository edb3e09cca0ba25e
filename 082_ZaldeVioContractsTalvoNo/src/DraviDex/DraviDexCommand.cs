namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
    /// <summary>
    /// Command Enum for SS-TXP to PTD
    /// </summary>
    public enum DraviDexCommand
    {
        /// <summary>Start command</summary>
        Start = 1,

        /// <summary>Stop command</summary>
        Stop = 2,

        /// <summary>
        /// Reset command
        /// </summary>
        Reset = 3,

        /// <summary>
        /// Serve command that set the item status served
        /// </summary>
        Serve = 4
    }
}
