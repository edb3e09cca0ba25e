using ZaldeVio.Framework.ServiceContracts;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ZaldeVio.Contracts.Workflows
{
    /// <summary>
    /// WCF contract; its operations and the shape of WorkflowResponse must stay stable for callers.
    /// </summary>
    [ServiceContract]
    public interface IWorkflows : IService
    {
        // Written out because Mono's formatter reads only the method's own attribute (else every parameter goes in the
        // query string, where a dictionary cannot) and takes one body parameter at most: the names go in the query.
        [OperationContract, WebInvoke(UriTemplate = "ProcessWorkflow?workflowName={workflowName}&posId={posId}")]
        WorkflowResponse ProcessWorkflow(string workflowName, string posId, Dictionary<string, string> parameters);

        [OperationContract]
        IEnumerable<string> GetWorkflowNames();
    }
}
