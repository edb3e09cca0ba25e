/*
 * Result holder for one instance: its peripherals, resolved nodes, endpoints, and sets of plugins
 * and route strings. The constructor starts every collection empty, but all setters are public, so
 * any of them can be replaced.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class ResolvedInstance
    {
        public ResolvedInstance()
        {
            Peripherals = new List<Peripheral>();
            Nodes = new List<ResolvedNode>();
            Plugins = new HashSet<PluginDescriptor>();
            Routes = new HashSet<string>();
            Endpoints = new List<ResolvedEndpoint>();
        }

        public Instance Instance { get; set; }
        public IList<Peripheral> Peripherals { get; set; }
        public IList<ResolvedNode> Nodes { get; set; }
        public ISet<PluginDescriptor> Plugins { get; set; }
        public ISet<string> Routes { get; set; }
        public IList<ResolvedEndpoint> Endpoints { get; set; }
    }
}
