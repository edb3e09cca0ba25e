using System;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// Logger Purge Interface
    /// </summary>
    public interface ILogPurge : IDisposable
    {
        /// <summary>
        /// Setups the purge.
        /// </summary>
        /// <param name="mainLogDirectory">The main log directory.</param>
        /// <param name="numberOfDaysToKeepLogs">The number of days to keep logs.</param>
        void SetupPurge(string mainLogDirectory, string numberOfDaysToKeepLogs);
    }
}
