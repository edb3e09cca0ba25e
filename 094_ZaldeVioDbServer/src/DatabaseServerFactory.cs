/*
 * Builds an embedded store with its own HTTP server on the given port. It first copies the
 * conflict-resolver assembly into the plugins folder, which the store is then pointed at.
 */
using System.IO;
using ZaldeVio.DbServer.Properties;
using ZaldeVio.RavenDb.TakeNewestConflictResolver;

namespace ZaldeVio.DbServer
{
    public class DatabaseServerFactory : IDatabaseServerFactory
    {
        public Raven.Client.IDocumentStore Create(int port, string directory, bool runInMemory, string ravenPluginsDirectory)
        {
            var ravenPluginsDirInfo = new DirectoryInfo(ravenPluginsDirectory);

            var takeNewestPluginLocation = typeof (TakeNewestConflictResolver).Assembly.Location;
            // The folder's full path is used, so the target path does not depend on the current
            // working directory.
            var targetName = Path.Combine(ravenPluginsDirInfo.FullName, Path.GetFileName(takeNewestPluginLocation));
            // This does nothing if the folder already exists, and the copy overwrites any earlier
            // copy of the assembly.
            ravenPluginsDirInfo.Create();
            File.Copy(takeNewestPluginLocation, targetName, true);

            var documentStore = new Raven.Client.Embedded.EmbeddableDocumentStore
            {
                UseEmbeddedHttpServer = true
            };

            // When running in memory, the directory argument is not used.
            if (runInMemory)
            {
                documentStore.RunInMemory = true;
            }
            else
            {
                documentStore.DataDirectory = directory;
            }

            documentStore.Configuration.Port = port;
            documentStore.Configuration.PluginsDirectory = ravenPluginsDirInfo.FullName;
            documentStore.Configuration.Settings["Raven/License"] = Resources.raven_license;

            return documentStore;
        }
    }
}
