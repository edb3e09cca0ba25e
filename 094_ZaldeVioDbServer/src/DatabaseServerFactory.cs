using System.IO;
using ZaldeVio.DbServer.Properties;
using ZaldeVio.RavenDb.TakeNewestConflictResolver;

namespace ZaldeVio.DbServer
{
    public class DatabaseServerFactory : IDatabaseServerFactory
    {
        /// <summary>
        /// Copies the conflict-resolver plugin into the plugins folder, then builds an unstarted
        /// embedded store with HTTP access on the given port.
        /// </summary>
        public Raven.Client.IDocumentStore Create(int port, string directory, bool runInMemory, string ravenPluginsDirectory)
        {
            var ravenPluginsDirInfo = new DirectoryInfo(ravenPluginsDirectory);

            var takeNewestPluginLocation = typeof (TakeNewestConflictResolver).Assembly.Location;
            // Only the folder's Name is used, so the target path resolves against the current
            // working directory rather than the full given path.
            var targetName = Path.Combine(ravenPluginsDirInfo.Name, Path.GetFileName(takeNewestPluginLocation));
            ravenPluginsDirInfo.Create();
            // Overwrites any existing copy so the bundled resolver is the one loaded.
            File.Copy(takeNewestPluginLocation, targetName, true);

            var documentStore = new Raven.Client.Embedded.EmbeddableDocumentStore
            {
                UseEmbeddedHttpServer = true
            };

            if (runInMemory)
            {
                documentStore.RunInMemory = true;
            }
            else
            {
                documentStore.DataDirectory = directory;
            }

            documentStore.Configuration.Port = port;
            documentStore.Configuration.PluginsDirectory = ravenPluginsDirInfo.Name;
            documentStore.Configuration.Settings["Raven/License"] = Resources.raven_license;

            return documentStore;
        }
    }
}
