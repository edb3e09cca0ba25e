using System;
using System.Reflection;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// An application domain of this process behind <see cref="IAppDomainWrapper"/> (the plugin
    /// host process has its own wrapper).
    /// </summary>
    public class AppDomainWrapper : IAppDomainWrapper
    {
        private const BindingFlags CreateInstanceBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
        private readonly AppDomain _appDomain;

        public AppDomainWrapper(AppDomain appDomain)
        {
            _appDomain = appDomain;
        }

        public string Name => _appDomain.FriendlyName;

        public AppDomainSetup SetupInformation => _appDomain.SetupInformation;

        public void Unload()
        {
            AppDomain.Unload(_appDomain);
        }

        public object CreateInstance(string assemblyFullName, string typeFullName)
        {
            return _appDomain.CreateInstanceAndUnwrap(assemblyFullName, typeFullName);
        }

        public object CreateInstance(string assemblyFullName, string typeFullName, object[] constructorArguments)
        {
            return _appDomain.CreateInstance(assemblyFullName, typeFullName, false, CreateInstanceBindingFlags, null, constructorArguments, null, null).Unwrap();
        }

        /// <summary>Zero where the runtime has no application domain monitoring (Mono).</summary>
        public long GetMonitoringSurvivedMemorySize()
        {
            try
            {
                return _appDomain.MonitoringSurvivedMemorySize;
            }
            catch (NotImplementedException)
            {
                return 0;
            }
        }

        /// <summary>Zero where the runtime has no application domain monitoring (Mono).</summary>
        public TimeSpan MonitoringTotalProcessorTime()
        {
            try
            {
                return _appDomain.MonitoringTotalProcessorTime;
            }
            catch (NotImplementedException)
            {
                return TimeSpan.Zero;
            }
        }
    }
}
