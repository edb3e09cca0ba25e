/*
 * Contract for tracing an incoming workflow request with its parameters.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.Workflows.Helper
{
    public interface ITraceHelper
    {
        void Write(string workflowName, string posId, Dictionary<string, string> parameters);
    }
}
