namespace ZaldeVio.Contracts.PosContracts.Np6ViewAdapter
{
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// The Np6 service contract. The UriTemplates spell out the POST with the parameter as body,
    /// for Mono's WCF client (it otherwise puts the parameter in the query string).
    /// </summary>
    [ServiceContract]
    public interface INp6ViewAdapter : IService
    {
        /// <summary>
        /// The store.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "Store")]
        void Store(XElement element);

        /// <summary>
        /// The store xml.
        /// </summary>
        /// <param name="xml">
        /// The xml.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "StoreXml")]
        void StoreXml(string xml);

        /// <summary>
        /// The query by order key.
        /// </summary>
        /// <param name="orderKey">
        /// The order key.
        /// </param>
        /// <returns>
        /// The <see cref="XElement"/>.
        /// </returns>
        [OperationContract]
        [WebGet]
        XElement QueryByOrderKey(string orderKey);

        /// <summary>
        /// The parse from xml.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <returns>
        /// The Sale.
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "ParseFromXml")]
        Sale ParseFromXml(XElement element);
    }
}
