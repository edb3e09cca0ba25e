using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Linq;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.MobileOrdering
{
    /// <summary>
    /// Orders are passed as XML elements keyed by a string, and every result comes back as a
    /// string.
    /// The WebInvoke attributes send the order as the POST body and the key in the query string,
    /// for Mono's WCF: it reads only the method's own attribute (else it puts the XElement in the
    /// query string and throws) and takes one body parameter only.
    /// </summary>
    [ServiceContract]
    public interface IMobileOrdering : IService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "ProcessStoreAtStagingRequest?key={key}")]
        string ProcessStoreAtStagingRequest(XElement order, string key);

        [OperationContract]
        [WebInvoke(UriTemplate = "ProcessGetFromStagingRequest?key={key}")]
        string ProcessGetFromStagingRequest(XElement order, string key);

        [OperationContract]
        string ProcessIsThereStagingOrder();

        [OperationContract]
        [WebInvoke(UriTemplate = "ProcessRecallOrder?key={key}")]
        string ProcessRecallOrder(XElement order, string key);

        /// <summary>
        /// Takes the key of the last recalled order so a caller can continue a listing from there.
        /// </summary>
        [OperationContract]
        string ProcessListOrders(string lastRecalledOrderKey);

        /// <summary>
        /// Finalizing carries the receipt data alongside the order, with extra receipt fields as
        /// name and value pairs.
        /// </summary>
        [OperationContract]
        string ProcessOrderFinalized(XElement order, string key, string receiptValleroData, List<KeyValuePair<string, string>> receiptDataParameters);

        /// <summary>
        /// Both dates are passed as strings, so the caller and the implementation must agree on
        /// their format.
        /// </summary>
        [OperationContract]
        string ProcessGenerateInformation(string initialDate, string endDate);

        [OperationContract]
        string ProcessSearchSpecificOrder(string key);

        [OperationContract]
        string ProcessUpdateOrderStatus(string key, bool status);

        [OperationContract]
        string ProcessGetListOfTransferredOrders();

        [OperationContract]
        string ProcessDeleteTransferredOrder(string key);

        [OperationContract]
        string ProcessCancelMobileOrder(string key);

        [OperationContract]
        string ProcessIsOrderAlreadyRecalled(string key);
    }
}
