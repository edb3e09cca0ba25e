/*
 * Resolves a type given by name by finding it in the loaded assemblies and asking each imported
 * provider in turn, and the first non-null answer wins. TryResolve does the lookup, then calls the
 * generic TryResolveInternal by reflection so that the providers' generic Resolve can be used with
 * a runtime type.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.Microkernel.DependencyResolver
{
    [Export(typeof(IResolver))]
    public class MicrokernelResolver : MarshalByRefObject, IResolver
    {
        /// <summary>
        /// Filled by MEF composition. Until then the constructors' empty array makes every
        /// resolution return null.
        /// </summary>
        [ImportMany, UsedImplicitly]
        private IResolverProvider[] _providers;

        public MicrokernelResolver()
        {
            _providers = new IResolverProvider[0];
        }

        public MicrokernelResolver(params IResolverProvider[] providers)
        {
            _providers = providers ?? new IResolverProvider[0];
        }

        /// <summary>
        /// A null lease keeps this remoted object alive without lease expiry.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public object TryResolve(Guid pluginId, string typeName, string key = null)
        {
            try
            {
                // The first assembly, in GetAssemblies order, that defines the name wins.
                var type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(typeName))
                    .FirstOrDefault(a => a != null);

                if (type == null)
                {
                    return null;
                }

                var instance = this.GetType()
                    .GetMethod("TryResolveInternal", new[] { typeof(Guid), typeof(string) })
                    .MakeGenericMethod(type)
                    .Invoke(this, new object[] { pluginId, key });

                return instance;
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // Invoke wraps provider exceptions, so the inner exception is rethrown and callers
                // see it directly. Before that, the code tries to keep its stack trace, ignoring
                // any errors from binding or calling the method.
                var innerException = ex.InnerException;
                Utils.IgnoreErrors((Action)Delegate.CreateDelegate(typeof(Action), innerException, "InternalPreserveStackTrace", false, false));
                throw innerException;
            }
            catch (InvalidOperationException) {
                // Provider exceptions arrive wrapped, so an InvalidOperationException here comes
                // from the lookup or reflection steps and counts as not resolved.
                return null;
            }
        }

        public T TryResolveInternal<T>(Guid pluginId, string key) where T : class
        {
            // A loop, not lambdas: Mono fails to load the lambdas' types (Func<T, bool>) when two plugins resolve a new T
            // at once, and the failed type then stays failed in the process.
            foreach (var provider in _providers)
            {
                var result = provider.Resolve<T>(pluginId, key);
                if (result != null) return result;
            }
            return null;
        }
    }
}
