/*
 * Supplies MEF exports for one plugin by asking an IResolver for each requested contract name.
 * Results are cached per contract name in Lazy values. Dispose disposes the values already created
 * that live in this AppDomain, then the resolver if it is disposable.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Runtime.Remoting;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.Microkernel.DependencyResolver;

namespace ZaldeVio.Framework.Microkernel
{
    public class ResolverExportProvider : ExportProvider, IDisposable
    {
        private ConcurrentDictionary<string, Lazy<object>> ResolvedExports { get; } = new ConcurrentDictionary<string, Lazy<object>>();

        public ResolverExportProvider(Guid pluginId, IResolver resolver)
        {
            PluginId = pluginId;
            Resolver = resolver;
        }

        /// <summary>
        /// Only values already resolved are listed. Enumerating this never triggers a resolve.
        /// </summary>
        public IEnumerable<object> InitializedExports => ResolvedExports.Values.Where(lazy => lazy.IsValueCreated).Select(lazy => lazy.Value);

        private Guid PluginId { get; }
        private IResolver Resolver { get; }

        public void Dispose()
        {
            // Objects outside this AppDomain are skipped. They are remoting proxies, so they are
            // not disposed here.
            InitializedExports.Where(@object => !RemotingServices.IsObjectOutOfAppDomain(@object))
                                .OfType<IDisposable>()
                                .ForEach(disposable => disposable.Dispose());

            (Resolver as IDisposable)?.Dispose();
        }

        protected override IEnumerable<Export> GetExportsCore(ImportDefinition definition, AtomicComposition atomicComposition)
        {
            // GetOrAdd may build more than one Lazy under a race, but only one is stored, and a
            // Lazy runs its resolve only when Value is read.
            var exportedValue = ResolvedExports.GetOrAdd(definition.ContractName, CreateLazyExportedValue);

            // Reading Value resolves the contract immediately. A null result is cached by the
            // Lazy, so that contract keeps returning no exports.
            return exportedValue.Value != null ? new[] { new Export(definition.ContractName, () => exportedValue.Value) } :
                                                 Enumerable.Empty<Export>();
        }

        private Lazy<object> CreateLazyExportedValue(string typeName)
        {
            return new Lazy<object>(() => Resolver.TryResolve(PluginId, typeName, null));
        }
    }
}
