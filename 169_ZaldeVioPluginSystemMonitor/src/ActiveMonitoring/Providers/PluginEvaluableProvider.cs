/*
 * Supplies plugin evaluables to the monitor and caches them by Id, so each plugin keeps one
 * evaluable across rounds. Every read of Evaluables asks the plugin operation for the current
 * plugins and wraps each one in a new evaluable. It then merges that evaluable into the cache.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Evaluables;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Providers
{
    [Export(typeof(IEvaluableProvider))]
    public class PluginEvaluableProvider : IEvaluableProvider
    {
        [Import]
        public IPluginOperation PluginOperation { get; set; }

        [Import]
        public IPluginController PluginController { get; set; }

        [ImportMany]
        public IEnumerable<IEvaluator<PluginInformation>> Evaluators { get; set; }

        /// <summary>
        /// Keyed by evaluable Id, such as "Plugin/" followed by the plugin Id. The stored instance
        /// is the one whose Previous accumulates history.
        /// </summary>
        private readonly ConcurrentDictionary<string, PluginEvaluable> _pluginEvaluables = new ConcurrentDictionary<string, PluginEvaluable>();

        public IEnumerable<IEvaluable> Evaluables
        {
            get
            {
                PluginOperation.GetPlugins().Select(i => new PluginEvaluable(i)
                    {
                        PluginController = PluginController,
                        Evaluators = Evaluators
                    })
                    .ToList().ForEach(UpdateEvaluable);

                // Returns the cached instances, not the freshly built wrappers.
                return _pluginEvaluables.Values;
            }
        }

        private void UpdateEvaluable(PluginEvaluable evaluable)
        {
            // A new Id is stored as is. For a known Id, the existing instance is kept and only
            // takes the new snapshot, so its Previous becomes the last round's data.
            _pluginEvaluables.AddOrUpdate(evaluable.Id, evaluable, (s, pluginEvaluable) =>
                {
                    pluginEvaluable.UpdateSubject(evaluable.Subject);
                    return pluginEvaluable;
                });
        }
    }
}
