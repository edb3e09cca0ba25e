using System.ComponentModel.Composition;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Contracts.SystemMonitor.Model.Factories;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;

namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    [Export(typeof(ISystemInformationFactory))]
    public class SystemInformationFactory : ISystemInformationFactory
    {
        [Import]
        internal ISystemStatus SystemStatus { get; set; }

        public SystemInformation GetCurrent()
        {
            return new SystemInformation
            {
                Memory = SystemStatus.GetMemoryStatus(),
                Disk = SystemStatus.GetDiskStatus(),
                CPUUsage = SystemStatus.GetCPUUsage()
            };
        }
    }
}
