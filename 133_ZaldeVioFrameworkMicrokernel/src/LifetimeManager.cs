/*
 * Tracks remoting objects handed out per plugin id and disconnects them from remoting when their
 * plugin is unloaded. Instances are grouped in a bag per plugin. OnMicrokernelStarting subscribes
 * to the plugins manager's unload event, and OnMicrokernelStopping unsubscribes. Both are skipped
 * when no manager was imported or passed in.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Runtime.Remoting;
using ZaldeVio.Framework.Microkernel.Plugins;

#endregion

namespace ZaldeVio.Framework.Microkernel
{
    [Export(typeof(ILifetimeManager))]
    [Export(typeof(IMicrokernelExtension))]
    internal class LifetimeManager : ILifetimeManager, IMicrokernelExtension
    {
        [Import]
        private IPluginsManager _pluginsManager;

        private readonly ConcurrentDictionary<Guid, ConcurrentBag<MarshalByRefObject>> _objects = new ConcurrentDictionary<Guid, ConcurrentBag<MarshalByRefObject>>();

        public LifetimeManager() {}

        public LifetimeManager(IPluginsManager pluginsManager)
        {
            _pluginsManager = pluginsManager;
        }

        public void RegisterInstance(Guid pluginId, MarshalByRefObject obj)
        {
            // GetOrAdd creates the bag on the first registration for a plugin, and the same object
            // may be added more than once.
            _objects.GetOrAdd(pluginId, guid => new ConcurrentBag<MarshalByRefObject>()).Add(obj);
        }

        public void DisconnectInstances(Guid pluginId)
        {
            ConcurrentBag<MarshalByRefObject> bag;
            // The bag is removed before disconnecting, so a later registration under the same id
            // starts a fresh bag.
            if (!_objects.TryRemove(pluginId, out bag))
            {
                return;
            }

            foreach (var marshalByRefObject in bag)
            {
                RemotingServices.Disconnect(marshalByRefObject);
            }
        }

        void PluginUnloaded(PluginInstance plugin)
        {
            DisconnectInstances(plugin.Id);
        }

        public void OnMicrokernelStarting()
        {
            if (_pluginsManager != null)
            {
                _pluginsManager.PluginUnloaded += PluginUnloaded;
            }
        }

        public void OnMicrokernelStopping()
        {

            if (_pluginsManager != null)
            {
                _pluginsManager.PluginUnloaded -= PluginUnloaded;
            }
        }
    }
}
