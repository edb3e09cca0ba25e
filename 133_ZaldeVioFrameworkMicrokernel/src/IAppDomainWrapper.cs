/*
 * Abstraction over an AppDomain: its name and setup, unloading it, creating objects by assembly
 * and type name, and reading its memory and processor-time monitoring figures.
 */
using System;

namespace ZaldeVio.Framework.Microkernel
{
    public interface IAppDomainWrapper
    {
        string Name { get;  }

        AppDomainSetup SetupInformation { get; }

        void Unload();

        object CreateInstance(string assemblyFullName, string typeFullName);

        object CreateInstance(string assemblyFullName, string typeFullName, object[] constructorArguments);

        long GetMonitoringSurvivedMemorySize();

        TimeSpan MonitoringTotalProcessorTime();
    }
}
