using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Stld
{
    /// <summary>
    /// Both operations carry XML as plain strings, so callers parse and validate it themselves.
    /// The WebInvoke attributes spell out the POST with the whole parameter as body, for Mono's
    /// WCF client (it otherwise puts the parameter in the query string and writes no body).
    /// </summary>
    [ServiceContract]
    public interface IStldDb : IService
    {
        /// <summary>
        /// Stores STLD XML inside the database.
        /// </summary>
        /// <param name="xml">String containing XML with data.</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "Store", RequestFormat = WebMessageFormat.Xml)]
        void Store(string xml);

        /// <summary>
        /// Executes a query on the database.
        /// </summary>
        /// <param name="info">Query structure. Null means no query - the result will contain all XMLs.</param>
        /// <returns>XML string with query result.</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "Query", RequestFormat = WebMessageFormat.Xml)]
        string Query(StldQueryInfo info = null);
    }
}
