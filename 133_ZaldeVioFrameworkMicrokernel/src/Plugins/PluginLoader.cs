/*
 * Loads a plugin assembly, creates its plugin instance and fills that instance's imports from a
 * MEF CompositionContainer. The container combines resolver-backed export providers with catalogs
 * for the framework API, the plugin assembly and its authorized referenced assemblies. Resolve
 * composes the instance stored by Create, so Create must run first. Prepare and Load then act only
 * on exports the resolver providers have already initialized. The plugin instance and the
 * container are also published through PluginStaticData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    internal class PluginLoader : MarshalByRefObject, IPluginLoader, IDisposable
    {
        private readonly PluginDescriptor _descriptor;
        private readonly PluginContext _context;
        private readonly ILogger _logger;
        private readonly ResolverExportProvider[] _exportProviders;        
        private IPlugin _plugin;
        private CompositionContainer _container;

        public PluginLoader(Guid id, PluginDescriptor descriptor, PluginContext context, IEnumerable<IResolver> resolvers, ILogger logger)
        {
            _descriptor = descriptor;
            _context = context;
            _logger = logger;
            // A null resolver sequence gives an empty provider array, and each resolver is wrapped
            // together with the loader's id.
            _exportProviders = (resolvers ?? Enumerable.Empty<IResolver>()).Select(resolver => new ResolverExportProvider(id, resolver)).ToArray();
        }

        /// <summary>
        /// Returning null gives this remoted object an unlimited lease, so its proxy does not
        /// expire while a caller still uses it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public IPlugin Create()
        {
            var assembly = System.Reflection.Assembly.LoadFrom(_descriptor.AssemblyLocation);
            var pluginType = assembly.GetType(_descriptor.PluginTypeFullName);
            // Only a public parameterless constructor is looked up.
            var pluginConstructor = pluginType.GetConstructor(Type.EmptyTypes);
            
            _plugin = (IPlugin)pluginConstructor.Invoke(new object[0]);
            PluginStaticData.Set(PluginStaticData.PluginInstance, _plugin);

            return _plugin;
        }

        public void Resolve()
        {
            // For example, with references {A, B, C} and authorized {A}, B and C are logged, but
            // loading continues and only A gets a catalog.
            var undeclaredReferencedAssemblies = _descriptor.ReferencedAssemblies.Except(_descriptor.AuthorizedReferencedAssemblies).ToArray();
            if (undeclaredReferencedAssemblies.Any())
            {
                _logger.Write(2413002, _descriptor.ShortName,
                    undeclaredReferencedAssemblies.Select(a => a.Name).Join(", "));
            }

            var pluginAssemblyCatalog = new AssemblyCatalog(_descriptor.AssemblyLocation);
            var authorizedReferencedAssemblyCatalogs = _descriptor.AuthorizedReferencedAssemblies.Select(a => new AssemblyCatalog(a.CodeBase));

            var frameworkApiExportProvider = new CatalogExportProvider(new AssemblyCatalog(typeof (IPlugin).Assembly));
            var descriptorExportProvider = new SingletonExportProvider<PluginDescriptor>(_descriptor);
            var authorizedReferencedAssembliesExportProvider = new CatalogExportProvider(pluginAssemblyCatalog);
            var authorizedReferencedAssemblyExportProviders = authorizedReferencedAssemblyCatalogs.Select(a => new CatalogExportProvider(a)).ToArray();
            var pluginContextExportProvider = new SingletonExportProvider<IPluginContext>(_context);

            var allProviders =
                new ExportProvider[]
                    {
                        frameworkApiExportProvider,
                        descriptorExportProvider,                        
                        pluginContextExportProvider,
                        authorizedReferencedAssembliesExportProvider
                    }
                    .Concat(authorizedReferencedAssemblyExportProviders);

            // The resolver providers come first in the array, ahead of the catalog and singleton
            // providers.
            var providers = _exportProviders.Concat(allProviders).ToArray();

            // No catalog is given, and the container is created thread-safe.
            _container = new CompositionContainer(null, true, providers);

            // Each catalog provider needs a SourceProvider to satisfy its own parts' imports.
            // Pointing it at the container lets those parts import from every provider, including
            // the resolvers.
            authorizedReferencedAssembliesExportProvider.SourceProvider = _container;
            frameworkApiExportProvider.SourceProvider = _container;
            foreach (var authorizedReferencedAssemblyExportProvider in authorizedReferencedAssemblyExportProviders)
            {
                authorizedReferencedAssemblyExportProvider.SourceProvider = _container;
            }

            //This is required so that IPluginContext can reference other components

            AttributedModelServices.ComposeExportedValue<ICompositionService>(_container, _container);

            PluginStaticData.Set(PluginStaticData.PluginCompositionContainer, _container);

            // This fills the plugin's imports and throws if Create has not set _plugin.
            AttributedModelServices.ComposeParts(_container, _plugin);
        }

        public void Prepare()
        {
            // Only exports the resolver providers have already initialized are visited, so what
            // gets prepared depends on what composition pulled in.
            foreach (var preparable in _exportProviders.SelectMany(provider => provider.InitializedExports.OfType<IPreparable>()))
            {
                preparable.Prepare();
            }
        }

        public void Load()
        {
            // Each initialized export that implements IDriver has its device opened.
            foreach (var device in _exportProviders.SelectMany(provider => provider.InitializedExports.OfType<IDriver>()))
            {
                device.OpenDevice();
            }            
        }

        public void Dispose()
        {
            // Disposable providers are disposed before the container. Nulling the field afterwards
            // makes repeat calls do nothing.
            if (_container != null)
            {
                _container.Providers?.OfType<IDisposable>().ForEach(disposable => disposable.Dispose());
                _container.Catalog?.Dispose();
                _container.Dispose();
            }
            _container = null;
        }        
    }
}
