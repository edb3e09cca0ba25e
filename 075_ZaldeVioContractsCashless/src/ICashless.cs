/*
 * WCF service contract with one SendCommand operation; WebInvoke also exposes it over HTTP, where
 * it defaults to POST.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.Cashless.Models;

namespace ZaldeVio.Contracts.Cashless
{
    [ServiceContract]
    public interface ICashless : IService
    {
        [OperationContract, WebInvoke]
        CashlessResponse SendCommand(string command, string commandData);
    }
}
