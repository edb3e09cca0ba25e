using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// Debug Logger Manager
    /// </summary>
    public interface IDebugLoggerManager
    {
        /// <summary>
        /// Gets or sets the system properties.
        /// </summary>
        /// <value>
        /// The system properties.
        /// </value>
        ISystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Gets the debug log file size.
        /// </summary>
        /// <value>
        /// The debug log file size.
        /// </value>
        string DebugLogFileSize { get; }

        /// <summary>
        /// Determines whether debug is enabled.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the debug is enabled; otherwise, <c>false</c>.
        /// </returns>
        bool IsDebugEnabled();
    }
}
