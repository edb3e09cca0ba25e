/*
 * Read-only database settings: the local port, in-memory and remote-server flags, and the server
 * and external URLs with a validity flag. Also the database folder paths, the microkernel database
 * name, the shutdown and force-repair control file paths, and how long logs stay on after a dirty
 * shutdown.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Persistence
{
    public interface IPersistenceInfo
    {
        int LocalDatabasePort { get; }
        bool IsRunningInMemory { get; }
        bool IsUsingRemoteDatabaseServer { get; }
        bool IsValidExternalDatabaseServerUrl { get; }
        string DatabaseServerUrl { get; }
        string ExternalDatabaseUrl { get; }
        string DatabaseFolderPath { get; }
        string DatabasesFolderPath { get; }
        string MicrokernelDatabaseName { get; }
        TimeSpan TimeToKeepDbLogsEnabledOnDirtyShutdownFor { get; }
        string ShutdownControlFilePath { get; }
        string ForceRepairControlFilePath { get; }
        string RavenPluginsDirectory { get; }
    }
}
