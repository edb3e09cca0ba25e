/*
 * Holds one process's current and previous snapshot and runs every process evaluator on that pair.
 * Warnings are always evaluated. If any evaluator reports a critical change, the process is
 * restarted through the processes manager. The microkernel's own process is exempt from both
 * checks and the restart. The provider assigns Evaluators and ProcessesManager after construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.Processes;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Evaluables
{
    public class ProcessEvaluable : IEvaluable<ProcessInformation>
    {
        /// <summary>
        /// Starts as an empty snapshot, so the first round compares the first real data against
        /// blank values.
        /// </summary>
        public ProcessInformation Previous { get; private set; } = new ProcessInformation();

        /// <inheritdoc />
        public ProcessEvaluable(ProcessInformation processInformation)
        {
            Subject = processInformation;
        }

        /// <inheritdoc />
        public string Id => "Process/{0}".Fmt(Subject.Id);

        /// <inheritdoc />
        public ProcessInformation Subject { get; private set; }

        /// <inheritdoc />
        public IEnumerable<IEvaluator<ProcessInformation>> Evaluators { get; set; }

        public IProcessesManager ProcessesManager { get; set; }

        /// <inheritdoc />
        public void UpdateSubject(ProcessInformation subject)
        {
            Previous = Subject;
            Subject = subject;
        }

        /// <inheritdoc />
        public Task EvaluateAsync(CancellationToken token)
        {
            return TaskEx.Run(() => InternalEvaluate(), token);
        }

        private void InternalEvaluate()
        {
            // The microkernel's process is skipped entirely, so it is never evaluated or restarted
            // here.
            if (Subject.Id == ProcessesManager.MicrokernelProcessId)
            {
                return;
            }

            Evaluators.Each(evaluator => evaluator.EvaluateWarning(Previous, Subject));
            // ToList forces each evaluator's critical check to run, not just the ones before the
            // first true.
            if (!Evaluators.Select(evaluator => evaluator.EvaluateCritical(Previous, Subject)).ToList().Any(i => i))
            {
                return;
            }

            ProcessesManager.RestartProcess(Subject.Id);
        }
    }
}
