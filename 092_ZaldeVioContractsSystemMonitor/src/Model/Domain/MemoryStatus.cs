/*
 * Serializable pair of unsigned totals giving total physical memory and available physical memory.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{
    [Serializable]
    [DataContract]
    public class MemoryStatus
    {
        [DataMember]
        public ulong TotalPhysical { get; set; }
        [DataMember]
        public ulong AvailablePhysical { get; set; }
    }
}
