/*
 * Reads and writes session values by sending "get" or "set" requests under the "sessioncontext"
 * queue type through the imported HTTP helper. Get returns the raw response. Set parses the
 * response as a boolean.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Plugin.BusinessComponents.Helpers;

namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    [Export(typeof(ISessionContextCaller))]
    public class SessionContextCaller : ISessionContextCaller, ICaller
    {
        public string QueueType
        {
            get { return "sessioncontext"; }
        }

        [Import]
        public IHttpCommunicatorHelper HttpCommunicatorHelper { get; set; }

        public string Get(string name)
        {
            // The name is sent as the only request parameter.
            return HttpCommunicatorHelper.SendRequest(QueueType, "get", name);
        }

        public bool Set(string name, string value, bool persist = false)
        {
            bool serializedResult;
            // Parameters go in the order name, value, persist. Any response that is not "true" or
            // "false" text gives false.
            bool.TryParse(HttpCommunicatorHelper.SendRequest(QueueType, "set", name, value, persist), out serializedResult);
            return serializedResult;
        }
    }
}
