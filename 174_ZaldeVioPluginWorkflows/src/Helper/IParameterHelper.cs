/*
 * Contract for binding string request parameters to workflow method arguments and for taking a
 * context index out of those parameters.
 */
using ZaldeVio.Plugin.Workflows.Model;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.Workflows.Helper
{
    public interface IParameterHelper
    {
        object[] GetParametersValues(IEnumerable<WorkflowParameter> methodParameters, Dictionary<string, string> parameters, string workflowName);
        int GetAndRemoveJsContextIndex(Dictionary<string, string> parameters);
    }
}
