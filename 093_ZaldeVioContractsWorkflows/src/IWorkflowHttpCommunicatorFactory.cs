/*
 * Builds an HTTP communicator for one server port and prefix.
 */
using ZaldeVio.Lib.NP6HttpBridge;

namespace ZaldeVio.Contracts.Workflows
{
    public interface IWorkflowHttpCommunicatorFactory
    {
        IWorkflowHttpCommunicator CreateNew(string serverPort, string prefix);
    }
}
