/*
 * Data contract for a database server instance: request count, uptime text and memory figures,
 * plus the list of databases it hosts, which callers can replace as a whole or extend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Domain
{
    [Serializable]
    [DataContract]
    public class DatabaseInstance
    {
        [DataMember] public long Requests { get; set; }
        [DataMember] public string Uptime { get; set; }
        [DataMember] public decimal CacheMemory { get; set; }
        [DataMember] public decimal ManagedMemory { get; set; }
        [DataMember] public decimal TotalMemory { get; set; }
        [DataMember]
        public IEnumerable<DatabaseInfo> Databases
        {
            get { return _databases; }
            // The setter copies the incoming sequence into a new list without sorting it, and a
            // null value makes ToList throw ArgumentNullException.
            set {
                _databases = value.ToList();
            }
        }

        public void AddDatabases(IEnumerable<DatabaseInfo> databases)
        {
            // Appends the new entries, then re-sorts everything by Name; OrderBy is stable, so
            // entries with equal names keep their relative order.
            _databases.AddRange(databases);
            _databases = _databases.OrderBy(e=>e.Name).ToList();
        }

        /// <summary>
        /// Starts out empty, so AddDatabases works before Databases has been set.
        /// </summary>
        private List<DatabaseInfo> _databases = new List<DatabaseInfo>();
    }
}
