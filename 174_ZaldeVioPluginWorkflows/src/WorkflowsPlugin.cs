/*
 * Runs the workflow plugin lifecycle: OnLoad gathers workflow methods from every imported
 * extension into PrioritizedWorkflows, OnStart logs what was found and opens a gate, and OnStop
 * clears the table. ProcessWorkflow and GetWorkflowNames block on that gate until OnStart has run,
 * so calls arriving during loading wait instead of seeing a partial table. A request is traced and
 * looked up by name. Its string parameters are then bound to the method's arguments and the method
 * is invoked by reflection, with the return value mapped onto the response's Result, IsFound,
 * IsFaulted and ErrorMessage.
 */
using ZaldeVio.Contracts.Workflows;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Workflows.Configuration;
using ZaldeVio.Plugin.Workflows.Factory;
using ZaldeVio.Plugin.Workflows.Helper;
using ZaldeVio.Plugin.Workflows.Model;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using Logs = ZaldeVio.Contracts.Workflows.Logs;

namespace ZaldeVio.Plugin.Workflows
{
    [Export(typeof(IWorkflows))]
    public class WorkflowsPlugin : WorkflowsBase
    {
        /// <summary>
        /// Created unsignaled in OnLoad, set in OnStart and disposed in OnStop.
        /// </summary>
        private ManualResetEvent _isStarted;
        private Config Config { get; set; }

        public WorkflowsPlugin()
        {
            Config = new Config();
        }

        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.GetTable(); }
        }

        /// <summary>
        /// Keyed by workflow Name; on a clash the factory decides by priority and then by full
        /// name.
        /// </summary>
        public readonly Dictionary<string, WorkflowModel> PrioritizedWorkflows =
            new Dictionary<string, WorkflowModel>();

        [ImportMany]
        public IWorkflowsExtension[] ImportedExtensions { get; set; }

        [Import]
        public IWorkflowFactory WorkflowFactory { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ITraceHelper TraceHelper { get; set; }

        [Import]
        public IPluginNodeHelper PluginNodeHelper { get; set; }

        [Import]
        public IParameterHelper ParameterHelper { get; set; }

        public override void OnLoad()
        {
            _isStarted = new ManualResetEvent(false);

            // Each extension goes through the factory, which may add, replace or ignore entries in
            // PrioritizedWorkflows.
            ImportedExtensions.Each(
                (importedExtension) =>
                {
                    WorkflowFactory.TryAddExtension(PrioritizedWorkflows, importedExtension);
                });
        }

        public override void OnStart()
        {
            if (PrioritizedWorkflows.Any())
            {
                Logger.Info(Logs.Info.StartingPlugin, PluginNodeHelper.Name,
                    string.Join(", ", PrioritizedWorkflows.Values.Select(t => t.FullName)));
            }
            else
            {
                Logger.Info(Logs.Info.FinishedWorkflowNotFound, PluginNodeHelper.Name);   
            }         

            // Releases every caller blocked in WaitOne and lets later calls pass straight through.
            _isStarted.Set();
        }

        public override void OnStop()
        {
            PrioritizedWorkflows.Clear();
            _isStarted.Dispose();
        }

        public override WorkflowResponse ProcessWorkflow(string workflowName, string posId,
            Dictionary<string, string> parameters)
        {
            // Tracing happens before the wait, so requests that arrive before start are still
            // traced.
            TraceHelper.Write(workflowName, posId, parameters);

            _isStarted.WaitOne();

            WorkflowResponse response = new WorkflowResponse();

            WorkflowModel workflowModel;
            // TryFindWorkflow also records IsFound on the response, so an unknown name returns a
            // response with IsFound false and nothing else set here.
            if (TryFindWorkflow(workflowName, response, out workflowModel))
            {
                ExecuteWorkflow(workflowModel, response, parameters);
            }

            return response;
        }

        public override IEnumerable<string> GetWorkflowNames()
        {
            _isStarted.WaitOne();

            var workflows = PrioritizedWorkflows.Select(workflow => workflow.Key).ToList();

            Logger.Debug(Logs.Debug.GetWorkflows, PluginNodeHelper.Name, string.Join(", ", workflows));

            return workflows;
        }

        private bool TryFindWorkflow(string workflowName, WorkflowResponse response,
            out WorkflowModel workflowModel)
        {
            var isFound = PrioritizedWorkflows.TryGetValue(workflowName, out workflowModel);

            if (!isFound)
            {
                Logger.WriteDebug("Node: {0}. Workflow '{1}' was not found.".Fmt(PluginNodeHelper.Name, workflowName));
            }

            response.IsFound = isFound;
            return response.IsFound;
        }

        private void ExecuteWorkflow(WorkflowModel workflowModel, WorkflowResponse response,
            Dictionary<string, string> parameters)
        {
            try
            {
                // The index is taken out first, so "@JsContextIndex" is gone from the dictionary
                // before binding; it is stored on a static property before the method runs.
                ZaldeVio.Lib.NP6HttpBridge.WorkflowsContext.Index = ParameterHelper.GetAndRemoveJsContextIndex(parameters);
                var param = ParameterHelper.GetParametersValues(workflowModel.Parameters, parameters, workflowModel.Name);
                // Reflection wraps an exception thrown by the workflow in
                // TargetInvocationException, which is why the catch puts InnerException into the
                // message.
                var result = workflowModel.Method.Invoke(workflowModel.ActivatorInstance, param);

                // A null or void return counts as success.
                if (result == null)
                {
                    response.Result = true;
                    response.ErrorMessage = ResponseMessages.WorkflowReturnedNull.Fmt(workflowModel.Name);
                }
                else
                {
                    bool boolResult;

                    // The return value's text is parsed, so a bool true ("True") or the string
                    // "false" is accepted but an int 1 is not.
                    if (bool.TryParse(result.ToString(), out boolResult))
                    {
                        response.Result = boolResult;
                        response.ErrorMessage = ResponseMessages.WorkflowReturnedValidValue
                            .Fmt(workflowModel.Name, boolResult);
                    }
                    else
                    {
                        // Result and IsFaulted are not assigned on this path; only the message
                        // explains the rejected value.
                        response.ErrorMessage = ResponseMessages.WorfklowReturnedInvalidValue
                            .Fmt(workflowModel.Name, result, result.GetType());
                    }
                }

                Logger.Debug(Logs.Debug.WorkflowExecuted, PluginNodeHelper.Name, workflowModel.Name);
            }
            catch (System.Exception e)
            {
                // Any failure, including a non-numeric context index or an exception from the
                // workflow, marks the response faulted instead of propagating.
                response.IsFaulted = true;
                response.ErrorMessage = "{0}\n{1}\n{2}".Fmt(e.Message, e.InnerException, e.StackTrace);

                Logger.Error(Logs.Error.ProcessingWorkflow, PluginNodeHelper.Name, workflowModel.Name, e);
            }
        }
    }
}
