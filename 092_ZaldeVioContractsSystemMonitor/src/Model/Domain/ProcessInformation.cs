using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{
    [Serializable]
    [DataContract]
    public class ProcessInformation
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public long MemoryUsage { get; set; }
        [DataMember]
        public long CPUUsage { get; set; }

        private IEnumerable<string> _running;
        [DataMember]
        public IEnumerable<string> Running
        {
            // Returns a new list on every read of a set value, so callers cannot change the stored sequence, and
            // a lazy source is evaluated again each time.
            get
            {
                return _running == null ? null : _running.ToList();
            }
            set
            {
                _running = value;
            }
        }
    }
}
