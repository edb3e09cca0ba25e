using System;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Node failover behavior.
    /// </summary>
    [Serializable]
    public class NodeFailoverBehavior : FailoverBehavior
    {
        /// <summary>
        /// Values come straight from the node and track it, not copied at construction.
        /// </summary>
        private readonly Node _node;

        /// <summary>
        /// Creates a new failover behavior based on the node settings.
        /// </summary>
        /// <param name="node">Node.</param>
        public NodeFailoverBehavior(Node node)
        {
            _node = node;
        }

        /// <summary>
        /// Gets a value indicating whether should run when demoted.
        /// </summary>
        public override bool ShouldRunWhenDemoted => _node.ShouldRunWhenDemoted;

        /// <summary>
        /// Gets a value indicating whether should replicate when failover.
        /// </summary>
        public override bool ShouldReplicateWhenFailover => _node.ShouldReplicateWhenFailover;

        /// <summary>
        /// It returns this instance because it already is in the desired behavior.
        /// </summary>
        public override FailoverBehavior CreateNewFrom(PluginTopologyOptions options)
        {
            // Node settings take precedence: topology options are ignored and the same instance is
            // returned.
            return this;
        }
    }
}
