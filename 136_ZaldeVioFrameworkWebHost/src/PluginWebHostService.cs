/*
 * Starts and stops a self-hosted Web API server for one plugin. Open builds a site name from the
 * plugin and its context and picks a port. It then sets up MEF-backed controller creation,
 * exception logging, a resource locator and the route table, starts listening, and records the
 * resulting path and port on the plugin instance. RegisterResourceAssembly adds assemblies whose
 * embedded resources the locator also searches, exposed through Assemblies. Dispose closes the
 * server; the object is serializable, but the server itself is not carried along.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Http.Filters;
using System.Web.Http.SelfHost;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.WebHost
{
    [Serializable]
    internal class PluginWebHostService : IWebHostService, IRegisteredStaticResources
    {
        /// <summary>
        /// This suffix is stripped from controller type names to form route values; for example,
        /// WriteLogController becomes WriteLog.
        /// </summary>
        private const string Controller = "Controller";
        private readonly Guid _pluginId;
        private readonly PluginDescriptor _pluginDescriptor;
        private readonly IPluginContext _pluginContext;
        private readonly ISystemProperties _systemProperties;
        private readonly IPluginsManager _pluginsManager;
        /// <summary>
        /// ResourceLocator reads this list through Assemblies on each lookup, so assemblies
        /// registered after Open are still searched.
        /// </summary>
        private readonly List<Assembly> _registeredStaticResources = new List<Assembly>();

        /// <summary>
        /// A deserialized copy has no server, so its Dispose does nothing.
        /// </summary>
        [NonSerialized]
        private HttpSelfHostServer _server;

        internal PluginWebHostService(Guid pluginId, PluginDescriptor pluginDescriptor, IPluginContext pluginContext, ISystemProperties systemProperties, IPluginsManager pluginsManager)
        {
            _pluginId = pluginId;
            _pluginDescriptor = pluginDescriptor;
            _pluginContext = pluginContext;
            _systemProperties = systemProperties;
            _pluginsManager = pluginsManager;
        }

        public IEnumerable<Assembly> Assemblies
        {
            get
            {
                return _registeredStaticResources;
            }
        }

        public void Open()
        {
            // The site name is ShortName, followed by /NodeName and /ServiceLogicalName when those
            // are not blank; for example, short name Foo with node n1 and no service gives Foo/n1.
            var siteName = new StringBuilder();
            siteName.Append("{0}".Fmt(_pluginDescriptor.ShortName));
            if (!string.IsNullOrWhiteSpace(_pluginContext.NodeName))
            {
                siteName.Append("/{0}".Fmt(_pluginContext.NodeName));
            }
            if (!string.IsNullOrWhiteSpace(_pluginContext.ServiceLogicalName))
            {
                siteName.Append("/{0}".Fmt(_pluginContext.ServiceLogicalName));
            }

            Open(siteName.ToString());
        }

        public void Open(string siteName)
        {
            // Mono's HttpListener cannot share the kernel's port with a listener in the plugin's
            // AppDomain: there the web host takes a free port and the kernel forwards to it.
            var ownPort = Type.GetType("Mono.Runtime") != null;
            // If the HttpPort property is missing, the port is 0.
            var port = ownPort ? Microkernel.Services.ServiceManager.FreePort() : _systemProperties.Get(DefaultSystemProperties.HttpPort, 0);
            var root = _systemProperties.Get(DefaultSystemProperties.HttpPrefix, (string)null);
            var baseUri = new UriBuilder(Uri.UriSchemeHttp, "0.0.0.0", port, "{0}/{1}".Fmt(root, siteName)).Uri;

            var hostConfiguration = new HttpSelfHostConfiguration(baseUri);

            // The default activator is captured before it is replaced, so the wrapper can still
            // delegate actual construction to it.
            var serviceDefaultImplementation = (IHttpControllerActivator)hostConfiguration.Services.GetService(typeof(IHttpControllerActivator));

            CompositionContainer pluginsContainer = PluginStaticData.Get<CompositionContainer>(PluginStaticData.PluginCompositionContainer);

            var logger = pluginsContainer.GetExportedValue<Logging.ILogger>();

            // Registers the locator in the plugins container so StaticResourcesController can
            // import it; passing this gives the locator the live list of registered assemblies.
            pluginsContainer.ComposeExportedValue<IResourceLocator>(
                new ResourceLocator
                {
                    RegisteredStaticResources = this,
                    SystemProperties = _systemProperties
                });

            hostConfiguration.Filters.Add(new ExceptionLoggerFilter(logger));

            hostConfiguration.Services.Replace(typeof(IHttpControllerActivator), new WebHostControllerActivator(serviceDefaultImplementation, pluginsContainer));

            hostConfiguration.Routes.MapHttpRoute("FrameworkStaticResources", "lib/{*filename}", new { controller = "lib", fileName = RouteParameter.Optional });
            hostConfiguration.Routes.MapHttpRoute("ServerSideLogging", "log/write", new { controller = typeof(WriteLogController).Name.Replace(Controller, string.Empty) });
            hostConfiguration.Routes.MapHttpRoute("ServerSideDebugLogging", "log/writedebug", new { controller = typeof(WriteDebugLogController).Name.Replace(Controller, string.Empty) });
            hostConfiguration.Routes.MapHttpRoute("APIDefault", "api/{controller}/{id}", new { id = RouteParameter.Optional });
            // Routes are tried in the order they were added, so this catch-all must stay last, or
            // it would take lib, log and api requests. An empty path falls back to index.html.
            hostConfiguration.Routes.MapHttpRoute("PluginStaticResources", "{*filename}", new { controller = "staticResources", fileName = "index.html" });

            // 1024 * 1024 * 1024 is 1,073,741,824 bytes (1 GiB), used for both the received
            // message size and the buffer size.
            hostConfiguration.MaxReceivedMessageSize = hostConfiguration.MaxBufferSize = 1024 * 1024 * 1024;
            // Concurrency is capped only when the host has its own port.
            if (ownPort) hostConfiguration.MaxConcurrentRequests = Microkernel.ThreadPoolConfigurator.MaxWaitingReceives;

            this._server = new HttpSelfHostServer(hostConfiguration);

            // Blocks until the listener is open, so the plugin instance is updated only once the
            // server accepts requests.
            this._server.OpenAsync().Wait();
            // Port 0 is recorded when the kernel's port is shared; a nonzero port marks a host
            // with its own port.
            _pluginsManager.WithPluginInstance(_pluginId, new WebHostPluginInstanceUpdater(baseUri.AbsolutePath, ownPort ? port : 0).SetWebHostPath);
        }

        public void RegisterResourceAssembly(string assemblyName)
        {
            // Resolves the name against the plugin's private folder; if the file is missing,
            // LoadFile throws and nothing is added.
            var assembly = Assembly.LoadFile(Path.GetFullPath(Path.Combine(_pluginDescriptor.PrivateFolder, assemblyName)));
            _registeredStaticResources.Add(assembly);
        }

        public void Dispose()
        {
            // Closing is awaited before disposal; setting the field to null afterwards makes a
            // second Dispose do nothing.
            if (_server != null)
            {
                _server.CloseAsync().Wait();
                _server.Dispose();
            }

            _server = null;
        }

        /// <summary>
        /// Serializable so the SetWebHostPath delegate, whose target is this object, can be
        /// marshalled by value if the plugins manager lives in another AppDomain.
        /// </summary>
        [Serializable]
        private class WebHostPluginInstanceUpdater
        {
            private readonly string _path;
            private readonly int _port;

            public WebHostPluginInstanceUpdater(string path, int port)
            {
                _path = path;
                _port = port;
            }

            public void SetWebHostPath(PluginInstance instance)
            {
                instance.WebHostPath = _path;
                instance.WebHostPort = _port;
            }
        }
    }
}
