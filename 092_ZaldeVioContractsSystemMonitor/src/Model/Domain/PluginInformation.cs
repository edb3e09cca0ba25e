/*
 * Serializable description of one plugin: identity, name, version, state text, memory and
 * processor usage, and the service and node it belongs to.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{ 
    [Serializable]
    [DataContract]
    public class PluginInformation
    {
        /// <summary>
        /// Guid is the same type that IPluginOperation uses to look up, start, stop and restart a
        /// plugin.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string State { get; set; }
        [DataMember]
        public long MemoryUsage { get; set; }
        [DataMember]
        public long ProcessorTime { get; set; }
        [DataMember]
        public string Service { get; set; }
        [DataMember]
        public string Node { get; set; }        
    }
}
