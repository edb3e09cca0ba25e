using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.WebBrowser
{
    /// <summary>
    /// WCF contract through which a client asks the host to open a browser view.
    /// </summary>
    [ServiceContract]
    public interface IWebBrowser : IService
    {
        /// <summary>
        /// WebInvoke defaults to POST; the three arguments travel in the query string (a bare body
        /// holds one part only). Returns whether the view was shown.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "Show?pluginName={pluginName}&nodeName={nodeName}&queryString={queryString}")]
        bool Show(string pluginName, string nodeName, string queryString);
    }
}
