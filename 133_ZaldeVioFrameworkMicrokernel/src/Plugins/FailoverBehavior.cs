/*
 * Abstract serializable policy that says whether a plugin runs while demoted and replicates on
 * failover; it can be rebuilt from new topology options.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    [Serializable]
    public abstract class FailoverBehavior {

        public abstract bool ShouldRunWhenDemoted { get; }

        public abstract bool ShouldReplicateWhenFailover { get; }

        public abstract FailoverBehavior CreateNewFrom(PluginTopologyOptions options);
    }
}
