/*
 * Pairs a node with its resolved services; Services starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class ResolvedNode
    {
        public ResolvedNode()
        {
            Services = new List<ResolvedService>();
        }

        public Node Node { get; set; }
        public IList<ResolvedService> Services { get; set; }
    }
}
