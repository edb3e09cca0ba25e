/*
 * Serializable pair of unsigned totals giving a disk's total space and free space.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{
    [Serializable]
    [DataContract]
    public class DiskStatus
    {
        [DataMember]
        public ulong TotalSpace { get; set; }
        [DataMember]
        public ulong FreeSpace { get; set; }
    }
}
