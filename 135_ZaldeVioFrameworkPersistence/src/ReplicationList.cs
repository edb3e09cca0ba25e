/*
 * Holds replication requests, each paired with destinations keyed by string, and a constant
 * document identifier.
 */
using System.Collections.Generic;
using Raven.Abstractions.Replication;
using Raven.Client.Embedded;

namespace ZaldeVio.Framework.Persistence {
    public class ReplicationList {
        public const string DocumentId = "ReplicationTargets/Microkernel";

        public IEnumerable<KeyValuePair<ReplicationRequest, IDictionary<string, ReplicationDestination>>> List { get; set; }
    }
}
