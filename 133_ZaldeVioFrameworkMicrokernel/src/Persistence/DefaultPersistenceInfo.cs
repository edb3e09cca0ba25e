/*
 * Fixed persistence settings, shared through one static instance. They describe an in-memory local
 * database served on loopback port 9900, and database and control-file paths relative to the
 * working directory. No remote or external database server is configured. Every value is set at
 * construction and has no setter.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Persistence
{
    public class DefaultPersistenceInfo : IPersistenceInfo
    {
        public static readonly DefaultPersistenceInfo Instance = new DefaultPersistenceInfo();

        public Int32 LocalDatabasePort { get; } = 9900;
        public Boolean IsRunningInMemory { get; } = true;
        /// <summary>
        /// The port in this address is written separately from LocalDatabasePort, so the two must
        /// be changed together.
        /// </summary>
        public String DatabaseServerUrl { get; } = "http://127.0.0.1:9900/";
        /// <summary>
        /// These three are left at their defaults: false for both flags and null for
        /// ExternalDatabaseUrl.
        /// </summary>
        public Boolean IsUsingRemoteDatabaseServer { get; }
        public Boolean IsValidExternalDatabaseServerUrl { get; }
        public String ExternalDatabaseUrl { get; }
        public String DatabaseFolderPath { get; } = @"..\Out\Database";
        public String DatabasesFolderPath { get; } = @"..\Out\Database";
        public String MicrokernelDatabaseName { get; } = "Instance.Microkernel";
        public TimeSpan TimeToKeepDbLogsEnabledOnDirtyShutdownFor { get; } = TimeSpan.FromMinutes(20);
        public String ShutdownControlFilePath { get; } = @"..\Out\shutdown.ctl";
        public String ForceRepairControlFilePath { get; } = @"..\Out\repair-databases.ctl";
        public String RavenPluginsDirectory { get; } = "RavenPlugins";
    }
}
