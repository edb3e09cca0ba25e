using System;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Topology options failover behavior.
    /// </summary>
    [Serializable]
    public class TopologyOptionsFailoverBehavior : FailoverBehavior
    {
        /// <summary>
        /// Creates a new failover behavior based on the topology options.
        /// </summary>
        /// <param name="options">Topology options.</param>
        public TopologyOptionsFailoverBehavior(PluginTopologyOptions options)
            : this(options.ShouldRunWhenDemoted, options.ShouldReplicateWhenFailover)
        {}

        private TopologyOptionsFailoverBehavior(bool shouldRunWhenDemoted, bool shouldReplicateWhenFailover)
        {
            ShouldRunWhenDemoted = shouldRunWhenDemoted;
            ShouldReplicateWhenFailover = shouldReplicateWhenFailover;
        }

        /// <summary>
        /// Gets a value indicating whether should run when demoted.
        /// </summary>
        public override bool ShouldRunWhenDemoted { get; }

        /// <summary>
        /// Gets a value indicating whether should replicate when failover.
        /// </summary>
        public override bool ShouldReplicateWhenFailover { get; }

        /// <summary>
        /// Creates a new failover behavior based on the topology options and on this.
        /// </summary>
        public override FailoverBehavior CreateNewFrom(PluginTopologyOptions options)
        {
            // Flags combine with OR, so once either source enables a flag it stays on; e.g. false
            // here plus true in options gives true.
            return new TopologyOptionsFailoverBehavior(options.ShouldRunWhenDemoted || ShouldRunWhenDemoted, options.ShouldReplicateWhenFailover || ShouldReplicateWhenFailover);
        }
    }
}
