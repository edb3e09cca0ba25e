using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Persistence
{
    /// <summary>
    /// Where the database server is and how it runs, from the system properties (DatabasePort,
    /// "RunDbInMemory", ExternalDbUrl, DatabaseFolder, OutputFolder,
    /// KeepDbLogsEnabledOnDirtyShutdownFor in minutes); the fixed parts are those of
    /// <see cref="DefaultPersistenceInfo"/>.
    /// </summary>
    // Serializable: the persistence resolver that holds it is handed to each plugin domain.
    [Serializable]
    [Export(typeof(IPersistenceInfo))]
    public class PersistenceInfo : IPersistenceInfo
    {
        private const string RunDbInMemory = "RunDbInMemory";
        private static readonly DefaultPersistenceInfo Defaults = DefaultPersistenceInfo.Instance;

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        public int LocalDatabasePort => SystemProperties.Get(DefaultSystemProperties.DatabasePort, Defaults.LocalDatabasePort);

        public bool IsRunningInMemory => SystemProperties.Get(RunDbInMemory, false);

        public bool IsUsingRemoteDatabaseServer => !string.IsNullOrWhiteSpace(ExternalDatabaseUrl);

        public bool IsValidExternalDatabaseServerUrl
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(ExternalDatabaseUrl, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            }
        }

        public string DatabaseServerUrl => IsUsingRemoteDatabaseServer && IsValidExternalDatabaseServerUrl
            ? ExternalDatabaseUrl
            : "http://127.0.0.1:{0}/".Fmt(LocalDatabasePort.ToString(CultureInfo.InvariantCulture));

        public string ExternalDatabaseUrl => SystemProperties.Get(DefaultSystemProperties.ExternalDatabaseUrl);

        public string DatabaseFolderPath => SystemProperties.Get(DefaultSystemProperties.DatabaseFolder, Defaults.DatabaseFolderPath);

        public string DatabasesFolderPath => DatabaseFolderPath;

        public string MicrokernelDatabaseName => Defaults.MicrokernelDatabaseName;

        public TimeSpan TimeToKeepDbLogsEnabledOnDirtyShutdownFor =>
            TimeSpan.FromMinutes(SystemProperties.Get(DefaultSystemProperties.KeepDbLogsEnabledOnDirtyShutdownFor, Defaults.TimeToKeepDbLogsEnabledOnDirtyShutdownFor.TotalMinutes));

        public string ShutdownControlFilePath => Path.Combine(OutputFolder, "shutdown.ctl");

        public string ForceRepairControlFilePath => Path.Combine(OutputFolder, "repair-databases.ctl");

        public string RavenPluginsDirectory => Defaults.RavenPluginsDirectory;

        private string OutputFolder => SystemProperties.Get(DefaultSystemProperties.OutputFolder, @"..\Out");
    }
}
