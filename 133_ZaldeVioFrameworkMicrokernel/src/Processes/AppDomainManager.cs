/*
 * Runs inside a host process and creates, tracks and unloads application domains by Guid, serving
 * remote callers as a marshal-by-reference object. A static concurrent dictionary maps each Guid
 * to its domain and is shared by every instance. Queries and instance creation all go through
 * WithAppDomain, so an unknown Guid yields a default value rather than an exception. Each new
 * domain registers its own IPC channel through a callback, and Dispose unloads every tracked
 * domain.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Channels;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public class AppDomainManager : MarshalByRefObject, IAppDomainFactory, IAppDomainManager, IDisposable
    {
        /// <summary>
        /// Public instance constructors only; with a null binder and culture, constructor arguments
        /// are matched to overloads under these flags.
        /// </summary>
        private const BindingFlags CreateInstanceBindingFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance;
        /// <summary>
        /// Static, so all instances in the process see the same domains, and Dispose on any
        /// instance unloads all of them.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, AppDomain> AppDomains = new ConcurrentDictionary<Guid, AppDomain>();

        /// <summary>
        /// Returning null gives the remoted object an infinite lease, so proxies held in the parent
        /// process do not expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Guid CreateDomain(string friendlyName, System.Security.Policy.Evidence securityInfo, AppDomainSetup info)
        {
            Guid guid = Guid.NewGuid();
            AppDomain domain = AppDomain.CreateDomain(friendlyName, securityInfo, info);
            Unload(guid);
            AppDomains[guid] = domain;
            // DoCallBack runs RegisterChannel inside the new domain, giving it a separately named
            // IPC channel of its own.
            domain.DoCallBack(RegisterChannel);
            return guid;
        }

        public void CollectGarbage()
        {
            GC.Collect();
        }

        public void Unload(Guid appDomainGuid)
        {
            AppDomain domain;
            // TryRemove comes first, so an unknown Guid or a second call for the same Guid does
            // nothing.
            if (AppDomains.TryRemove(appDomainGuid, out domain))
            {
                AppDomain.Unload(domain);
            }
        }

        public long GetMonitoringSurvivedMemorySize(Guid appDomainGuid)
        {
            return WithAppDomain(appDomainGuid, domain => domain.MonitoringSurvivedMemorySize);
        }

        public TimeSpan MonitoringTotalProcessorTime(Guid appDomainGuid)
        {
            return WithAppDomain(appDomainGuid, domain => domain.MonitoringTotalProcessorTime);
        }

        public object CreateInstance(Guid appDomainGuid, string assemblyFullName, string typeFullName)
        {
            // Uses the type's parameterless public constructor; returns null when the Guid is
            // unknown.
            return WithAppDomain(appDomainGuid, domain => domain.CreateInstanceAndUnwrap(assemblyFullName, typeFullName));
        }
        public object CreateInstance(Guid appDomainGuid, string assemblyFullName, string typeFullName, object[] constructorArguments)
        {
            // Unwrap returns the object itself if serializable or a proxy if it is
            // marshal-by-reference.
            return WithAppDomain(appDomainGuid, domain => domain.CreateInstance(assemblyFullName, typeFullName, false, CreateInstanceBindingFlags, null, constructorArguments, null, null).Unwrap());
        }

        public void Dispose()
        {
            // Keys are copied to an array first because Unload removes entries while the loop
            // runs.
            foreach (Guid guid in AppDomains.Keys.ToArray())
            {
                Unload(guid);
            }
        }

        private static void RegisterChannel()
        {
            IChannel channel = IpcRemotingUtil.CreateIpcChannelWithUniquePortName();
            ChannelServices.RegisterChannel(channel, true);
        }

        /// <summary>
        /// An unknown Guid yields default(T): 0 for memory size, TimeSpan.Zero for processor time
        /// and null for created instances.
        /// </summary>
        private static T WithAppDomain<T>(Guid appDomainGuid, Func<AppDomain, T> func)
        {
            AppDomain appDomain;
            if (!AppDomains.TryGetValue(appDomainGuid, out appDomain))
                return default(T);

            return func(appDomain);
        }
    }
}
