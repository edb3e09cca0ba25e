/*
 * Reads status for the local instance: string properties, a plugin summary keyed by string,
 * processes, and system information.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Services
{
    public interface ISystemStatus
    {
        Dictionary<string, string> GetInstanceProperties();
        Dictionary<string,int> GetPluginsSummary();
        /// <summary>
        /// GetMemoryStatus, GetDiskStatus and GetCPUUsage below return the same three parts that a
        /// SystemInformation holds.
        /// </summary>
        SystemInformation GetSystemInformation();
        IEnumerable<ProcessInformation> GetProcesses();
        MemoryStatus GetMemoryStatus();
        DiskStatus GetDiskStatus();
        decimal GetCPUUsage();
    }
}
