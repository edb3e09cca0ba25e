/*
 * Serializable description of where a plugin instance runs: its instance, an optional node and
 * service, an alias and a failover policy. The constructors chain. A node supplies the alias and a
 * node-based failover behavior. Topology options supply a fallback alias and an options-based
 * behavior. Update later rebuilds that behavior from new options.
 */
using System;
using JetBrains.Annotations;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    [Serializable]
    public class PluginContext : IPluginContext {
        private readonly string _fallbackAlias;

        public PluginContext([NotNull] Instance instance) {
            Instance = instance;
        }

        public PluginContext([NotNull] Instance instance, [CanBeNull] Node node)
            : this(instance) {
            Node = node;
            if (node != null) {
                FailoverBehavior = new NodeFailoverBehavior(node);
            }
        }

        public PluginContext([NotNull] Instance instance, [CanBeNull] Node node, [CanBeNull] Service service)
            : this(instance, node) {
            Service = service;
        }

        public PluginContext([NotNull] Instance instance, [CanBeNull] PluginTopologyOptions options)
            : this(instance) {
            // Null options leave the alias and FailoverBehavior null, just as the instance-only
            // constructor does.
            if (options == null) {
                return;
            }
            _fallbackAlias = options.Alias;
            FailoverBehavior = new TopologyOptionsFailoverBehavior(options);
        }

        [NotNull]
        public Instance Instance { get; }

        [CanBeNull]
        public Node Node { get; }

        [CanBeNull]
        public Service Service { get; }

        [CanBeNull]
        public FailoverBehavior FailoverBehavior { get; private set; }

        public string InstanceName {
            get { return Instance.Name; }
        }

        public string NodeName {
            get { return Node?.Name; }
        }

        public string ServiceLogicalName {
            get { return Service?.LogicalName; }
        }

        public string Alias {
            // The node's alias wins when a node exists; the options alias is used only for
            // contexts built without a node.
            get { return Node != null ? Node.Alias : _fallbackAlias; }
        }

        public void Update(PluginTopologyOptions options) {
            // When no failover behavior was set, it stays null and the options are ignored.
            FailoverBehavior = FailoverBehavior?.CreateNewFrom(options);
        }
    }
}
