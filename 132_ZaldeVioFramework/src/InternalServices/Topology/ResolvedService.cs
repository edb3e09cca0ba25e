/*
 * Pairs a service with its plugin set; Plugins stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class ResolvedService
    {
        public Service Service { get; set; }
        public ISet<PluginDescriptor> Plugins { get; set; }
    }
}
