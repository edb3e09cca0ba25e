/*
 * Binds a request's string parameters to a workflow method's declared parameters, converting each
 * value through the converter factory, and pulls out the "@JsContextIndex" entry. Missing or
 * unconvertible values become null instead of throwing, with a debug log naming the node and
 * workflow.
 */
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Workflows.Factory;
using ZaldeVio.Plugin.Workflows.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.Workflows.Helper
{
    [Export(typeof(IParameterHelper))]
    public class ParameterHelper : IParameterHelper
    {
        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IPluginNodeHelper PluginNodeHelper;

        [Import]
        public IConverterFactory ConverterFactory { get; set; }

        public object[] GetParametersValues(IEnumerable<WorkflowParameter> methodParameters, Dictionary<string, string> parameters, string workflowName)
        {
            var filledParameters = new List<object>();

            // One slot per declared parameter in declaration order, so the array lines up with the
            // method signature for a reflection invoke.
            methodParameters.Each(methodParameter =>
                {
                    var parameterValue = TryGetParameterValue(methodParameter, parameters, workflowName);
                    filledParameters.Add(parameterValue);
                });

            return filledParameters.ToArray();
        }

        public int GetAndRemoveJsContextIndex(Dictionary<string, string> parameters)
        {
            string contextIndex;

            // With no parameters or no index entry the context index is 0.
            if (parameters == null || !parameters.TryGetValue("@JsContextIndex", out contextIndex))
            {
                return 0;
            }

            // Removed from the caller's dictionary, so the entry is consumed before any later use
            // of that dictionary.
            parameters.Remove("@JsContextIndex");

            // A non-numeric value makes int.Parse throw a FormatException to the caller.
            return int.Parse(contextIndex);
        }

        private object TryGetParameterValue(WorkflowParameter workflowParameter,
            IDictionary<string, string> parameters,
            string workflowName)
        {
            string parameter = null;
            var parameterName = workflowParameter.Name;
            var isRequired = workflowParameter.IsRequired;

            // An absent parameter yields null whether it is required or optional; being required
            // only adds the debug log.
            if (parameters == null || !parameters.TryGetValue(parameterName, out parameter))
            {
                if (isRequired)
                {
                    Logger.WriteDebug(
                        "Node: {0}. Workflow: '{1}'. Required parameter '{2}' was not found in parameter list."
                            .Fmt(PluginNodeHelper.Name, workflowName, parameterName));
                }
                return null;
            }

            // Conversion failures, such as "abc" for an int, are logged and give null.
            try
            {
                return ConverterFactory.Convert(parameter, workflowParameter.Type);
            }
            catch (Exception e)
            {
                Logger.WriteDebug(
                    "Node: {0}. Workflow: '{1}'. There was an error converting parameter '{2}' with the value: '{3}'. The expected type was : '{4}'. Error message: '{5}'."
                        .Fmt(PluginNodeHelper.Name, workflowName, parameterName, parameter, workflowParameter.Type, e.Message));
                return null;
            }
        }
    }
}
