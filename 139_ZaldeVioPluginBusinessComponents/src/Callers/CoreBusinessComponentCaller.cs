/*
 * Sends a named core call as a "coreBc" queue request through the imported HTTP helper, and turns
 * the response string into a boolean.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Plugin.BusinessComponents.Helpers;

namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    [Export(typeof(ICoreBusinessComponentCaller))]
    public class CoreBusinessComponentCaller : ICoreBusinessComponentCaller, ICaller
    {
        public string QueueType { get { return "coreBc"; } }

        [Import]
        public IHttpCommunicatorHelper HttpCommunicatorHelper { get; set; }

        public bool Call(string coreMethod, params object[] args)
        {
            bool serializedResult;
            // A response other than "true" or "false" in any letter case, including null, leaves
            // the result false, so a failed parse looks like a false return.
            bool.TryParse(HttpCommunicatorHelper.SendRequest(QueueType, coreMethod, args), out serializedResult);
            return serializedResult;
        }
    }
}
