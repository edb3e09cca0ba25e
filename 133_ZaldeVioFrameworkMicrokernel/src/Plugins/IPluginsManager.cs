/*
 * Defines the plugin lifecycle API. IPluginLifecycle runs either over all plugins or over those a
 * filter selects. IPluginsManager keeps registered descriptors and their instances. It moves them
 * through paired All and Some steps: create, resolve, prepare, load, start, stop and unload,
 * matching PluginState values. It declares an event pair for each step, plus crash and death
 * events.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IPluginLifecycle
    {
        void Execute();
        void Execute(Func<PluginInstance, bool> filter);
    }

    public interface IPluginsManager : IDisposable
    {
        event Action<PluginInstance> PluginCreated;
        event Action<PluginInstance> PluginResolving;
        event Action<PluginInstance> PluginResolved;
        event Action<PluginInstance> PluginPreparing;
        event Action<PluginInstance> PluginPrepared;
        event Action<PluginInstance> PluginLoading;
        event Action<PluginInstance> PluginLoaded;
        event Action<PluginInstance> PluginStarting;
        event Action<PluginInstance> PluginStarted;
        event Action<PluginInstance> PluginStopping;
        event Action<PluginInstance> PluginStopped;
        event Action<PluginInstance> PluginUnloading;
        event Action<PluginInstance> PluginUnloaded;
        event Action<PluginInstance> PluginCrashed;
        event Action<PluginInstance> PluginDied;


        /// <summary>
        /// Registration pairs a descriptor with its context; the Guid lookups below take that
        /// plugin's id.
        /// </summary>
        void RegisterPlugin(PluginDescriptor descriptor, PluginContext context);
        PluginDescriptor GetDescriptor(Guid pluginId);

        IEnumerable<PluginInstance> PluginInstances { get; }

        PluginInstance GetPlugin(Guid pluginId);
        PluginInstanceInfo GetPluginInfo(Guid pluginId);

        void CreateAll();
        void CreateSome(Func<PluginInstance, bool> filter);

        void ResolveAll();
        void ResolveSome(Func<PluginInstance, bool> filter);

        void PrepareAll();
        void PrepareSome(Func<PluginInstance, bool> filter);

        void LoadAll();
        void LoadSome(Func<PluginInstance, bool> filter);

        void StartAll();
        void StartSome(Func<PluginInstance, bool> filter);

        void StopAll();
        void StopSome(Func<PluginInstance, bool> filter);

        void UnloadAll();
        void UnloadSome(Func<PluginInstance, bool> filter);

        void WaitForPendingTransitions();
        void WithPluginInstance(Guid pluginId, Action<PluginInstance> action);
        void RequestAdditionalTime(Guid pluginId);
        void RequestEndlessTime(Guid pluginId);
        /// <summary>
        /// Arguments go as plugin id, new state, then comparand, the same order as
        /// Interlocked.CompareExchange, where the value to set comes before the value compared
        /// against.
        /// </summary>
        void CompareExchangeState(Guid pluginId, PluginState state, PluginState comparand);
    }
}
