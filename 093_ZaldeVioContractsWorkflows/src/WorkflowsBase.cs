/*
 * Abstract service base that joins ServiceBase to the IWorkflows contract and leaves workflow
 * processing and name listing to subclasses.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.Workflows
{
    public abstract class WorkflowsBase : ServiceBase, IWorkflows
    {
        protected WorkflowsBase()
        {
        }

        public abstract WorkflowResponse ProcessWorkflow(string workflowName, string posId, Dictionary<string, string> parameters);

        public abstract IEnumerable<string> GetWorkflowNames();
    }
}
