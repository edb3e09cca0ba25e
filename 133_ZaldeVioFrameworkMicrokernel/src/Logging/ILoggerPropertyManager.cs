namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// Logger Property Manager
    /// </summary>
    public interface ILoggerPropertyManager
    {
        /// <summary>
        /// Gets the max log file size.
        /// </summary>
        /// <value>
        /// The max log file size.
        /// </value>
        string MaxLogFileSize { get; }

        /// <summary>
        /// Gets the name of the node.
        /// </summary>
        /// <value>
        /// The name of the node.
        /// </value>
        string NodeName { get; }

        /// <summary>
        /// Gets the output path.
        /// </summary>
        /// <value>
        /// The output path.
        /// </value>
        string OutputPath { get; }

        /// <summary>
        /// Gets the number of days to keep logs.
        /// </summary>
        /// <value>
        /// The number of days to keep logs.
        /// </value>
        string NumberOfDaysToKeepLogs { get; } 
    }
}
