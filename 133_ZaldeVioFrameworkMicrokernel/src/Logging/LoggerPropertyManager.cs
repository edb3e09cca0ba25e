using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// The log settings: those of npLog.xml in the data folder where it gives them, else the system
    /// properties. The node name is the instance name; logs go to OutputPath/NodeName/yyyyMMdd.
    /// </summary>
    public class LoggerPropertyManager : ILoggerPropertyManager
    {
        private readonly ISystemProperties _systemProperties;
        private readonly NpLogManager _npLogManager;

        public LoggerPropertyManager(ISystemProperties systemProperties)
        {
            _systemProperties = systemProperties;
            _npLogManager = new NpLogManager(systemProperties);
        }

        public string MaxLogFileSize => _npLogManager.MaxLogFileSize ?? _systemProperties.Get<string>(DefaultSystemProperties.MaxLogFileSize);

        public string NodeName => _systemProperties.Get<string>(DefaultSystemProperties.InstanceName);

        public string OutputPath => _npLogManager.OutputPath ?? _systemProperties.Get<string>(DefaultSystemProperties.OutputFolder);

        public string NumberOfDaysToKeepLogs => _npLogManager.NumberOfDaysToKeepLogs ?? _systemProperties.Get<string>(DefaultSystemProperties.NumberOfDaysToKeepLogs);
    }
}
