/*
 * Sends named calls as "bc" queue requests through the imported HTTP helper and parses each
 * response as a boolean. One overload uses the current workflow context. The other can target an
 * explicit context id.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Plugin.BusinessComponents.Helpers;

namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    [Export(typeof(IWayBusinessComponentCaller))]
    public class WayBusinessComponentCaller : IWayBusinessComponentCaller, ICaller
    {
        public string QueueType
        {
            get { return "bc"; }
        }

        [Import] 
        public IHttpCommunicatorHelper HttpCommunicatorHelper { get; set; }

        public bool Call(string wayMethod, params object[] args)
        {
            bool serializedResult;
            // Text other than "true" or "false", ignoring case, gives false.
            bool.TryParse(HttpCommunicatorHelper.SendRequest(QueueType, wayMethod, args), out serializedResult);
            return serializedResult;
        }

        public bool Call(int np61ContextId, string wayMethod, params object[] args)
        {
            bool serializedResult;
            // The helper ignores a context id of 0, so passing 0 behaves like the overload without
            // an id.
            bool.TryParse(HttpCommunicatorHelper.SendRequest(np61ContextId, QueueType, wayMethod, args), out serializedResult);
            return serializedResult;
        }
    }
}
