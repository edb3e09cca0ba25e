/*
 * Client-side wrappers around a WCF IOperationService that manages barcode promotions on a central
 * host, with one call that goes to another client's host instead. Each public method passes a
 * lambda to CallOperation, which builds a channel from configuration, opens it asynchronously,
 * waits up to a configured timeout, runs the lambda and closes the channel. On any failure it
 * aborts the channel, raises a dialog saying the barcode service is down and rethrows. The public
 * wrapper then logs the error and rethrows, so callers receive the original exception.
 */
using SYROTO.Common.Logging;
using SYROTO.NewPOS;
using SYROTO.NewPOS.Events;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SYROTO.Services.Barcodes
{
    public class BarcodeOperation
    {
        private static EndpointAddress GetCentralAddress()
        {
            // Reads the central host's name or address from configuration, falling back to the
            // default in the constants table.
            var centralAddress = Global.GetConfigUserInterface("localPromotionsBarcodeCentral", Common.Constants.CSOUserInterfaceDefaultValues["localPromotionsBarcodeCentral"]);
            return GetAddress(centralAddress);
        }

        private static EndpointAddress GetAddress(string centralAddress)
        {
            return new EndpointAddress(new Uri(string.Format(Global.GetConfig("LocalPromotionsServiceUri", "net.tcp://{0}:8090/LocalPromotions"), centralAddress)));
        }

        private static TResult CallOperation<TResult>(Func<IOperationService, TResult> operation)
        {
            // Value-returning calls that take no address always go to the central host.
            return CallOperation<TResult>(operation, GetCentralAddress());
        }

        private static void CallOperation(Action<IOperationService> operation)
        {
            // Same steps as the generic overload, but always aimed at the central host and
            // returning nothing.
            IOperationService proxy = null;
            try
            {
                // The timeout is read on every call, so a change to the setting takes effect
                // without a restart.
                int barcodeOperationTimeoutSeconds = Global.GetConfigUserInterfaceInt("barcodeOperationTimeoutSeconds", int.Parse(Common.Constants.CSOUserInterfaceDefaultValues["barcodeOperationTimeoutSeconds"]));
                // "*" makes the factory use the first client endpoint configured for
                // IOperationService.
                using (ChannelFactory<IOperationService> cfa = new ChannelFactory<IOperationService>("*"))
                {
                    proxy = cfa.CreateChannel(GetCentralAddress());
                    var asyncResult = (proxy as IClientChannel).BeginOpen(null, null);
                    // WaitOne returns true only when the open finishes within the timeout; false
                    // leads to the exception below.
                    bool partialTrust = asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(barcodeOperationTimeoutSeconds));
                    if (partialTrust)
                    {
                        operation(proxy);
                        (proxy as IClientChannel).Close();
                    }
                    else
                    {
                        // This is thrown inside the try, so a timeout also goes through the abort,
                        // the dialog and the rethrow.
                        throw new Exception(string.Format("Unable to reach master barcode kiosk. Try increasing the timeout in the store-db setting 'barcodeOperationTimeoutSeconds'."));
                    }
                }
            }
            catch (Exception)
            {
                // Abort is used here instead of Close because the channel may still be opening or
                // may already be faulted.
                if (proxy != null)
                {
                    (proxy as IClientChannel).Abort();
                }

                // The dialog appears for every failure, including errors raised by the remote
                // operation itself.
                SYROTO.NewPOS.NewPOSHelper.RaiseShowDialog(ShowDialogEventArgs.ForBarCodeServiceDown());

                throw;
            }
        }

        /// <summary>
        /// The same open, run and close steps against an explicit address, used both for the
        /// central host and for other clients.
        /// </summary>
        private static TResult CallOperation<TResult>(Func<IOperationService, TResult> operation, EndpointAddress clientAddress)
        {
            IOperationService proxy = null;
            try
            {
                int barcodeOperationTimeoutSeconds = Global.GetConfigUserInterfaceInt("barcodeOperationTimeoutSeconds", int.Parse(Common.Constants.CSOUserInterfaceDefaultValues["barcodeOperationTimeoutSeconds"]));
                using (ChannelFactory<IOperationService> cfa = new ChannelFactory<IOperationService>("*"))
                {
                    proxy = cfa.CreateChannel(clientAddress);
                    var asyncResult = (proxy as IClientChannel).BeginOpen(null, null);
                    bool amISlow = asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(barcodeOperationTimeoutSeconds));
                    if (amISlow)
                    {
                        var result = operation(proxy);
                        (proxy as IClientChannel).Close();

                        return result;
                    }

                    throw new Exception(string.Format("Unable to reach master barcode kiosk. Try increasing the timeout in the store-db setting 'barcodeOperationTimeoutSeconds'."));
                }
            }
            catch (Exception)
            {
                if (proxy != null)
                {
                    (proxy as IClientChannel).Abort();
                }

                SYROTO.NewPOS.NewPOSHelper.RaiseShowDialog(ShowDialogEventArgs.ForBarCodeServiceDown());

                throw;
            }
        }

        public static BarcodeStatus GetBarcodeCurrentStatus(string promotionKey)
        {
            try
            {
                return CallOperation<BarcodeStatus>(channel => channel.GetBarcodeCurrentStatus(promotionKey));
            }
            catch (Exception ex)
            {
                // The exception has already raised the dialog inside CallOperation; this only adds
                // a log entry before rethrowing.
                LogHelper.Log.ErrorFormat("Exception getting current status of barcode '{0}': {1}", promotionKey, ex.ToString(), LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }

        public static void StoreNewBarcode(string promotionKey, string content)
        {
            try
            {
                CallOperation(channel => channel.StoreNewBarcode(promotionKey, content));
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception storing new barcode '{0}' with content '{2}': {1}", promotionKey, ex.ToString(), content, LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }

        public static void LockBarcode(string promotionKey, double timeoutSeconds)
        {
            try
            {
                // The timeout is passed to the service as given and is not checked here.
                CallOperation(channel => channel.LockBarcode(promotionKey, timeoutSeconds));
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception locking barcode '{0}': {1}", promotionKey, ex.ToString(), LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }

        public static void UnlockBarcode(string promotionKey)
        {
            try
            {
                CallOperation(channel => channel.UnlockBarcode(promotionKey));
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception unlocking barcode '{0}': {1}", promotionKey, ex.ToString(), LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }

        public static void UseBarcode(string promotionKey)
        {
            try
            {
                CallOperation(channel => channel.UseBarcode(promotionKey));
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception using barcode '{0}': {1}", promotionKey, ex.ToString(), LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }

        public static string GetBarcodeContent(string promotionKey)
        {
            try
            {
                return CallOperation<string>(channel => channel.GetBarcodeContent(promotionKey));
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception getting barcode content '{0}': {1}", promotionKey, ex.ToString(), LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }

        public static void ReleaseLockedBarcodes(string barcodeFolder)
        {
            try
            {
                // The folder path travels as plain text and is used on the remote side, not on
                // this machine.
                CallOperation(channel => channel.ReleaseLockedBarcodes(barcodeFolder));
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception releasing locked barcodes in folder '{0}': {1}", barcodeFolder, ex.ToString(), LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }

        public static BarcodeStatus GetClientBarcodeStatus(string clientAddress, string promotionKey)
        {
            try
            {
                // Builds the address with the same URI template as the central host;
                // Barcode.UnlockInFolder supplies a file's lockSource as clientAddress.
                return CallOperation<BarcodeStatus>(channel => channel.GetClientBarcodeStatus(promotionKey), GetAddress(clientAddress));
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception getting barcode status '{0}' at client address '{2}': {1}", promotionKey, ex.ToString(), clientAddress, LogEventID.EventID.NewPOS_UnexpectedException);
                throw;
            }
        }
    }
}
