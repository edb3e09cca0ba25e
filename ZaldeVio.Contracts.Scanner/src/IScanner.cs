using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.Scanner
{
    /// <summary>
    /// Scanner service, as 099's DriverScanner calls it: capture is started and stopped, and each scan is published
    /// as a ScannerStatusChangedMessage.
    /// </summary>
    [ServiceContract]
    public interface IScanner : IService
    {
        [OperationContract]
        [WebInvoke]
        ScannerStatus StartCapture();

        [OperationContract]
        [WebInvoke]
        ScannerStatus StopCapture();
    }
}
