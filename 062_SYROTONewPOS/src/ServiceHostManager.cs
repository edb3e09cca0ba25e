/*
 * Starts two WCF service hosts, a promotions file receiver and a barcode operation service, each
 * on a single base address given as a URI string. An opened host is held only in a local variable
 * and is not returned. Any failure, including a malformed or null URI, is logged with the address
 * and then rethrown to the caller.
 */
using System;
using System.ServiceModel;
using SYROTO.Services.Promotions;
using SYROTO.Common.Logging;
using SYROTO.Common.Configuration;

namespace SYROTO.NewPOS
{
    public class ServiceHostManager
    {
        public static void StartPromotionsFileService(string receiveServiceUri)
        {
            try
            {
                LogHelper.Log.InfoFormat("Starting local promotions listener service on '{0}'.", receiveServiceUri, LogEventID.EventID.INFO_COMMON);

                // A null or malformed string makes the Uri constructor throw, which lands in the
                // catch below.
                Uri[] baseAddresses = new Uri[] { new Uri(receiveServiceUri) };                

                ServiceHost serviceHost = new ServiceHost(typeof(ReceiveFileService), baseAddresses);                

                // Opening starts listening on the address; it throws if the host cannot open
                // there, for example when another listener already holds the address.
                serviceHost.Open();
            }
            catch (Exception ex)
            {
                // A null URI is logged as an empty string before the exception is passed on.
                LogHelper.Log.ErrorFormat("Exception starting local promotions listener service on '{0}': {1}", receiveServiceUri ?? string.Empty, ex.ToString(), LogEventID.EventID.ERROR_NEWPOS_SERVICE);
                throw ex;
            }
        }

        public static void StartBarcodeService(string uri)
        {            
            try
            {
                LogHelper.Log.InfoFormat("Starting barcode service on '{0}'.", uri, LogEventID.EventID.INFO_COMMON);

                Uri[] baseAddresses = new Uri[] { new Uri(uri) };
                // This follows the same steps as the promotions host, but for the barcode
                // operation service type.
                ServiceHost serviceHost = new ServiceHost(typeof(Barcodes.OperationService), baseAddresses);
                serviceHost.Open();
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception starting barcode service on '{0}': {1}", uri ?? string.Empty, ex.ToString(), LogEventID.EventID.ERROR_NEWPOS_SERVICE);
                throw ex;
            }
        }
    }
}
