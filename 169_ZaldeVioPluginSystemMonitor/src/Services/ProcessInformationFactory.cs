using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Contracts.SystemMonitor.Model.Factories;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;

namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    [Export(typeof(IProcessInformationFactory))]
    public class ProcessInformationFactory : IProcessInformationFactory
    {
        public ProcessInformation CreateNew(IProcess process, IEnumerable<string> running)
        {
            return new ProcessInformation
            {
                Id = process.Id,
                Name = process.ProcessName,
                MemoryUsage = process.PrivateMemorySize64,
                CPUUsage = process.TotalProcessorTime,
                Running = running
            };
        }
    }
}
