using ZaldeVio.Framework.ServiceContracts;
using System.Collections.Generic;
using System.ServiceModel;

namespace ZaldeVio.Contracts.Workflows
{
    /// <summary>
    /// WCF contract; its operations and the shape of WorkflowResponse must stay stable for callers.
    /// </summary>
    [ServiceContract]
    public interface IWorkflows : IService
    {
        [OperationContract]
        WorkflowResponse ProcessWorkflow(string workflowName, string posId, Dictionary<string, string> parameters);

        [OperationContract]
        IEnumerable<string> GetWorkflowNames();
    }
}
