// Stand-in for RavenDB 2.5 Raven.Client.Embedded.EmbeddableDocumentStore: starts the stand-in server (Server.cs)
// and is itself an HTTP client of it.
using System.Collections.Specialized;
using Raven.Client.Document;

namespace Raven.Client.Embedded
{
    public class EmbeddableDocumentStore : DocumentStore
    {
        private Server _server;

        public EmbeddableDocumentStore()
        {
            Configuration = new RavenConfiguration();
        }

        public bool RunInMemory { get; set; }
        public bool UseEmbeddedHttpServer { get; set; }
        public string DataDirectory { get; set; }
        public RavenConfiguration Configuration { get; }

        /// <summary>Opens the databases and serves them on http://127.0.0.1:{Port}/.</summary>
        public override IDocumentStore Initialize()
        {
            _server = new Server(RunInMemory ? null : DataDirectory ?? "Data");
            _server.Start(Configuration.Port);
            Url = "http://127.0.0.1:" + Configuration.Port;
            return base.Initialize();
        }

        public override void Dispose()
        {
            _server?.Dispose();
            _server = null;
        }
    }

    public class RavenConfiguration
    {
        public RavenConfiguration()
        {
            Port = 8080;
            Settings = new NameValueCollection();
        }

        public int Port { get; set; }
        public string PluginsDirectory { get; set; }
        public NameValueCollection Settings { get; }
    }
}
