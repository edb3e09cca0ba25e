/*
 * Serializable record of another instance: its name, a last-contact DateTime and a Uri for its
 * system monitor.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{
    [Serializable]
    [DataContract]
    public class RemoteInstance
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public DateTime LastContactUtc { get; set; }
        [DataMember]
        public Uri SystemMonitorUri { get; set; }
    }
}
