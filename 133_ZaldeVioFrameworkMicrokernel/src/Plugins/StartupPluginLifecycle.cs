/*
 * Runs plugin startup in four fixed stages: resolving all matching plugins, loading infrastructure
 * plugins, starting infrastructure plugins, then preparing all matching plugins. Callers can
 * register before and after actions around each stage. The builder methods add actions and return
 * the same object, and Build returns it as the lifecycle, so builder and lifecycle share the
 * action lists. Actions run in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace ZaldeVio.Framework.Microkernel.Plugins {

    public class StartupPluginLifecycle : IStartupPluginLifecycleBuilder, IPluginLifecycle {
        private readonly IPluginsManager _pluginsManager;
        /// <summary>
        /// These struct fields are mutable so that Before and After can store lazily created lists
        /// back into them; a readonly field would hand each call a copy and lose the added actions.
        /// </summary>
        private BeforeAfterActions _creatingPlugins;
        private BeforeAfterActions _handlingRemaining;
        private BeforeAfterActions _loadingInfrastructure;
        private BeforeAfterActions _startingInfrastructure;

        public StartupPluginLifecycle(IPluginsManager pluginsManager) {
            _pluginsManager = pluginsManager;
        }

        private IPluginsManager PluginsManager {
            get { return _pluginsManager; }
        }

        public void Execute() {
            Execute(EveryPluginInstance);
        }

        public void Execute(Func<PluginInstance, bool> filter) {
            // Load and start apply only to infrastructure plugins within the caller's filter,
            // while resolve and prepare apply to every plugin the filter accepts. Example: with
            // the default filter, a plain plugin is resolved and prepared but not loaded or
            // started here.
            Func<PluginInstance, bool> instanceFilter = instance => IsInfrastructurePlugin(instance) && filter(instance);
            // The stages run strictly in sequence, so infrastructure plugins are started before
            // the remaining plugins are prepared.
            _creatingPlugins.ExecuteBefore();
            PluginsManager.ResolveSome(filter);
            _creatingPlugins.ExecuteAfter();
            _loadingInfrastructure.ExecuteBefore();
            PluginsManager.LoadSome(instanceFilter);
            _loadingInfrastructure.ExecuteAfter();
            _startingInfrastructure.ExecuteBefore();
            PluginsManager.StartSome(instanceFilter);
            _startingInfrastructure.ExecuteAfter();
            _handlingRemaining.ExecuteBefore();
            PluginsManager.PrepareSome(filter);
            _handlingRemaining.ExecuteAfter();
        }

        public IStartupPluginLifecycleBuilder BeforeCreatingPlugins(Action action) {
            _creatingPlugins.Before.Add(action);
            return this;
        }

        public IStartupPluginLifecycleBuilder AfterCreatingPlugins(Action action) {
            _creatingPlugins.After.Add(action);
            return this;
        }

        public IStartupPluginLifecycleBuilder BeforeLoadingInfrastructure(Action action) {
            _loadingInfrastructure.Before.Add(action);
            return this;
        }

        public IStartupPluginLifecycleBuilder AfterLoadingInfrastructure(Action action) {
            _loadingInfrastructure.After.Add(action);
            return this;
        }

        public IStartupPluginLifecycleBuilder BeforeStartingInfrastructure(Action action) {
            _startingInfrastructure.Before.Add(action);
            return this;
        }

        public IStartupPluginLifecycleBuilder AfterStartingInfrastructure(Action action) {
            _startingInfrastructure.After.Add(action);
            return this;
        }

        public IStartupPluginLifecycleBuilder BeforeHandlingRemaining(Action action) {
            _handlingRemaining.Before.Add(action);
            return this;
        }

        public IStartupPluginLifecycleBuilder AfterHandlingRemaining(Action action) {
            _handlingRemaining.After.Add(action);
            return this;
        }

        public IPluginLifecycle Build() {
            return this;
        }

        private static bool EveryPluginInstance(PluginInstance pluginInstance) {
            return true;
        }

        private static bool IsInfrastructurePlugin(PluginInstance pluginInstance) {
            return pluginInstance.Descriptor.HasMetaDataAttribute<InfrastructurePluginAttribute>();
        }

        private struct BeforeAfterActions {
            private List<Action> _after;
            private List<Action> _before;

            public List<Action> Before {
                get { return GetOrCreateNew(ref _before); }
            }

            public List<Action> After {
                get { return GetOrCreateNew(ref _after); }
            }

            public void ExecuteBefore() {
                Execute(_before);
            }

            public void ExecuteAfter() {
                Execute(_after);
            }

            private static void Execute(IEnumerable<Action> actions) {
                // A stage with no registered actions has a null list and is skipped; null entries
                // in a list are ignored.
                actions?.Where(action => action != null).Each(action => action());
            }

            private static List<Action> ActionsFactory() {
                return new List<Action>();
            }

            private static List<Action> GetOrCreateNew(ref List<Action> actions) {
                // Creates the list on first access and stores it through the ref into the struct
                // field.
                return LazyInitializer.EnsureInitialized(ref actions, ActionsFactory);
            }
        }
    }
}
