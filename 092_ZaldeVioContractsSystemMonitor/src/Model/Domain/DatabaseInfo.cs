/*
 * Serializable data contract holding one database's name, its storage, index and total sizes, its
 * document count, its request rate, the time of its last activity and whether it is online.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{
    [Serializable]
    [DataContract]
    public class DatabaseInfo
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public long StorageSize { get; set; }
        [DataMember] public long IndexSize { get; set; }
        [DataMember] public long TotalSize { get; set; }
        [DataMember] public long Documents { get; set; }
        [DataMember] public decimal RequestsPerSecond { get; set; }
        [DataMember] public DateTime LastActivity { get; set; }
        [DataMember] public bool IsOnline { get; set; }
    }
}
