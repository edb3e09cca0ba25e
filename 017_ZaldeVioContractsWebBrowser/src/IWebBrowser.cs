using System.ServiceModel;
using System.ServiceModel.Web;

namespace ZaldeVio.Contracts.WebBrowser
{
    /// <summary>
    /// WCF contract through which a client asks the host to open a browser view.
    /// </summary>
    [ServiceContract]
    public interface IWebBrowser
    {
        /// <summary>
        /// WebInvoke with no arguments defaults to POST; returns whether the view was shown.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        bool Show(string pluginName, string nodeName, string queryString);
    }
}
