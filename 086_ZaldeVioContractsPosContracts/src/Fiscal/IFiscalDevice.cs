/*
 * Declares the fiscal device service operations, each addressed by order key or report type. Every
 * operation takes optional CustomData that defaults to null.
 */
using System.ServiceModel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Fiscal
{
    [ServiceContractAttribute]
    public interface IFiscalDevice : IService
    {
        [OperationContract]
        FiscalResponse CloseSale(string orderKey, CustomData customData = null);

        [OperationContract]
        FiscalResponse VoidSale(string orderKey, CustomData customData = null);

        [OperationContract]
        string Report(string reportType, CustomData customData = null);

        [OperationContract]
        FiscalResponse GetDeviceStatus(CustomData customData = null);
    }
}
