/*
 * Contract for sending a queue request and returning its result, optionally targeting a context
 * id.
 */
namespace ZaldeVio.Plugin.BusinessComponents.Helpers
{
    public interface IHttpCommunicatorHelper
    {
        string SendRequest(string queueType, string method, params object[] parameters);
        string SendRequest(int np61ContextId, string queueType, string method, params object[] parameters);
    }
}
