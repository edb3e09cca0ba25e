/*
 * Holds one plugin's current and previous snapshot and runs every plugin evaluator on that pair.
 * Warnings are always evaluated. If any evaluator judges the change critical, the plugin is
 * quarantined and then restarted through the controller. The provider sets PluginController and
 * Evaluators after construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework;
using PluginInformation = ZaldeVio.Contracts.SystemMonitor.Model.Domain.PluginInformation;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Evaluables
{
    public class PluginEvaluable : IEvaluable<PluginInformation>
    {
        /// <summary>
        /// Starts as an empty snapshot, so the first evaluation compares the first real snapshot
        /// against blank data.
        /// </summary>
        public PluginInformation Previous { get; private set; } = new PluginInformation();

        /// <inheritdoc />
        public PluginEvaluable(PluginInformation pluginInformation)
        {
            Subject = pluginInformation;
        }

        /// <inheritdoc />
        public string Id => "Plugin/{0}".Fmt(Subject.Id);

        /// <inheritdoc />
        public PluginInformation Subject { get; private set; }

        public IPluginController PluginController { get; set; }

        /// <inheritdoc />
        public IEnumerable<IEvaluator<PluginInformation>> Evaluators { get; set; }

        /// <inheritdoc />
        public Task EvaluateAsync(CancellationToken token)
        {
            // Runs on the thread pool. The token only stops the work if it is already cancelled
            // before the work starts.
            return TaskEx.Run(() => InternalEvaluate(), token);
        }

        /// <inheritdoc />
        public void UpdateSubject(PluginInformation subject)
        {
            // Shifts the snapshots so that the next evaluation compares this round with the last.
            Previous = Subject;
            Subject = subject;
        }

        private void InternalEvaluate()
        {
            Evaluators.Each(evaluator => evaluator.EvaluateWarning(Previous, Subject));
            // ToList makes every evaluator's critical check run, instead of stopping at the first
            // true.
            if (!Evaluators.Select(evaluator => evaluator.EvaluateCritical(Previous, Subject)).ToList().Any(i => i))
            {
                return;
            }

            // Quarantine happens before the restart of the same plugin Id.
            PluginController.MoveToQuarantine(Subject.Id);
            PluginController.Restart(Subject.Id);
        }
    }
}
