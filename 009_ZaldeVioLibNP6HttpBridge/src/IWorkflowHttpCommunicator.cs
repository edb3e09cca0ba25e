/*
 * Contract for sending a string payload and getting back a string reply.
 */
namespace ZaldeVio.Lib.NP6HttpBridge
{
    public interface IWorkflowHttpCommunicator
    {
        string ServerPort { get; }

        string HttpPrefix { get; }

        string SendRequest(string payload);
    }
}
