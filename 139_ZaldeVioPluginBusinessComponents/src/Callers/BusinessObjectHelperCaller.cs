/*
 * Sends a named helper call and its arguments as a "helper" queue request through the imported
 * HTTP helper, and returns the raw response string unchanged.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Plugin.BusinessComponents.Helpers;

namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    [Export(typeof(IBusinessObjectCaller))]
    public class BusinessObjectHelperCaller : IBusinessObjectCaller, ICaller
    {
        public string QueueType { get { return "helper"; } }

        [Import]
        public IHttpCommunicatorHelper HttpCommunicatorHelper { get; set; }

        /// <summary>
        /// Errors from the helper are not caught here and reach the caller.
        /// </summary>
        public string Call(string helperMethod, params object[] args)
        {
            return HttpCommunicatorHelper.SendRequest(QueueType, helperMethod, args);
        }
    }
}
