/*
 * Carries one Guid identifier, newly generated for each instance and privately set.
 */
using System;

namespace ZaldeVio.Framework.Persistence {
    public class ReplicationCheckpoint {
        public Guid Id { get; private set; }
        public ReplicationCheckpoint() {
            Id = Guid.NewGuid();
        }
    }
}
