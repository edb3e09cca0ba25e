using ZaldeVio.Framework.ServiceContracts;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ZaldeVio.Contracts.CustomerPreferenceBarcode
{
    /// <summary>
    /// Without this attribute WCF would not expose the interface as a service contract.
    /// </summary>
    [ServiceContract]
    public interface ICustomerPreferenceBarcode : IService
    {
        [OperationContract]
        string GetQrCodeByOrderKey(string orderKey, int orderId);
        
        /// <summary>
        /// The result is returned as a JSON string.
        /// </summary>
        // The template is the default one, written out because Mono's formatter reads only the
        // method's own attribute and would otherwise put the string in the query string.
        [OperationContract, WebInvoke(UriTemplate = "ConvertQrCodeToSaleJson")]
        string ConvertQrCodeToSaleJson(string qrCode);
        [OperationContract, WebInvoke(UriTemplate = "GetQrCodeByView")]
        string GetQrCodeByView(string view);
    }

    /// <summary>
    /// Real services extend this class; every contract operation is abstract, so a subclass must
    /// implement all three before it can be hosted.
    /// </summary>
    public abstract class CustomerPreferenceBarcodeBase : ServiceBase, ICustomerPreferenceBarcode
    {
        protected CustomerPreferenceBarcodeBase()
            : base()
        {
        }

        public abstract string GetQrCodeByOrderKey(string orderKey, int orderId);

        public abstract string ConvertQrCodeToSaleJson(string qrCode);

        public abstract string GetQrCodeByView(string view);
    }
}
