/*
 * Holds the settings for one server run: Program fills them from Name=value command-line
 * arguments, and DatabaseServer reads them.
 */
namespace ZaldeVio.DbServer
{
    public class DatabaseServerOptions
    {
        public int Port { get; set; }
        public string Folder { get; set; }
        public bool RunInMemory { get; set; }
        public int ParentProcessId { get; set; }
        public string InitializedEventName { get; set; }
        public string ShutdownEventName { get; set; }
        public string MutexName { get; set; }
        public string MiniDumpOutputPath { get; set; }
        public string RavenPluginsDirectory { get; set; }
    }
}
