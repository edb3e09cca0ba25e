/*
 * Combines ServiceBase with the IWebBrowser contract, so concrete subclasses must implement Show.
 */
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.WebBrowser
{
    public abstract class WebBrowserBase : ServiceBase, IWebBrowser
    {
        public abstract bool Show(string pluginName, string nodeName, string queryString);
    }
}
