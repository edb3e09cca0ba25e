/*
 * Works on app domains by Guid: unloading, reading monitored survived memory and processor time,
 * and creating instances by assembly and type name.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IAppDomainManager
    {
        void Unload(Guid appDomainGuid);
        long GetMonitoringSurvivedMemorySize(Guid appDomainGuid);
        TimeSpan MonitoringTotalProcessorTime(Guid appDomainGuid);
        object CreateInstance(Guid appDomainGuid, string assemblyFullName, string typeFullName);
        object CreateInstance(Guid appDomainGuid, string assemblyFullName, string typeFullName, object[] constructorArguments);
    }
}
