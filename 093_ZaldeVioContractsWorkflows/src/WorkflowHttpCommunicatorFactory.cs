/*
 * MEF-exported factory that builds an Np6WorkflowHttpCommunicator from a port and prefix.
 * WorkflowsExtensionBase imports it through the interface.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Lib.NP6HttpBridge;

namespace ZaldeVio.Contracts.Workflows
{
    [Export(typeof(IWorkflowHttpCommunicatorFactory))]
    public class WorkflowHttpCommunicatorFactory : IWorkflowHttpCommunicatorFactory
    {
        public IWorkflowHttpCommunicator CreateNew(string serverPort, string prefix)
        {
            return new Np6WorkflowHttpCommunicator(serverPort, prefix);
        }
    }
}
