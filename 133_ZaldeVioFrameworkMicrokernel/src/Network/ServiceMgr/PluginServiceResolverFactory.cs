/*
 * MEF-exported factory that builds a PluginServiceResolver for a plugin ID, passing in the
 * imported plugins manager and channel manager factory.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    [Serializable]
    [Export(typeof(IPluginServiceResolverFactory))]
    public class PluginServiceResolverFactory : IPluginServiceResolverFactory
    {
        [Import]
        public IPluginsManager PluginsManager { get; set; }

        /// <summary>
        /// The import is pinned to the updatable factory's contract, so plugin resolvers get
        /// channels that follow topology changes rather than strict ones.
        /// </summary>
        [Import(typeof(EasefullyUpdatableChannelManagerFactory))]
        public IChannelManagerFactory ChannelManagerFactory { get; set; }

        public IPluginServiceResolver CreateNew(Guid pluginId)
        {
            return new PluginServiceResolver(pluginId, PluginsManager, ChannelManagerFactory);
        }
    }
}
