/*
 * Groups a MemoryStatus, a DiskStatus and a decimal CPU figure into one result for the
 * GetSystemInformation calls.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{
    [Serializable]
    [DataContract]
    public class SystemInformation
    {
        [DataMember]
        public MemoryStatus Memory { get; set; }
        [DataMember]
        public DiskStatus Disk { get; set; }
        [DataMember]
        public decimal CPUUsage { get; set; }
    }
}
