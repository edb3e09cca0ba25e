/*
 * WCF service contract exposing the card reader over the web: reading and finalizing are WebInvoke
 * operations (POST by default), while GetStatus is an HTTP GET.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.CardReader
{
    [ServiceContract]
    public interface ICardReader : IService
    {
        [OperationContract]
        [WebInvoke]
        CardReaderStatus ReadCardData();

        [OperationContract]
        [WebInvoke]
        CardReaderStatus FinalizeReadCardData();

        [OperationContract]
        [WebGet]
        CardReaderStatus GetStatus();
    }
}
