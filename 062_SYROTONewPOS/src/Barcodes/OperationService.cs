/*
 * Exposes barcode operations as a WCF service: each method checks its arguments, builds a Barcode
 * for the given promotion key and hands the work to it, so the storage and locking rules live in
 * Barcode. Lock, unlock, use and content requests also read the caller's network address from the
 * current OperationContext and pass it on, which ties those calls to the client that makes them.
 * Every method maps failures the same way. Its own faults go back unchanged, while
 * ApplicationException and any other exception are logged and replaced by a fixed fault code, so
 * clients only ever receive an OperationServiceFault.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using SYROTO.Common.Logging;
using SYROTO.Services.Barcodes;

namespace SYROTO.NewPOS.Barcodes
{
    /// <summary>
    /// Keeps no state of its own; every call builds a new Barcode, so any state shared between
    /// calls lives in Barcode.
    /// </summary>
    public class OperationService : IOperationService
    {
        #region IOperationService Members
        
        /// <summary>
        /// Gets the status of a barcode.
        /// </summary>
        public BarcodeStatus GetBarcodeCurrentStatus(string promotionKey)
        {
            try
            {
                // A null or empty key fails fast with MissingParameter before any Barcode is
                // built; the first catch below passes that fault on as is.
                if (string.IsNullOrEmpty(promotionKey)) 
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }
                
                // This call needs no caller address, so any client may query the status of any
                // key.
                Barcode barcode = new Barcode(promotionKey);
                return barcode.GetCurrentStatus();
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                // This clause must come first: FaultException does not derive from
                // ApplicationException, so without it a fault raised above would fall to the last
                // catch and reach the client as UnknownError.
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                // Errors signalled as ApplicationException are logged with their detail, but the
                // client only gets the ApplicationException fault code.
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                // Any other exception is logged and reported as UnknownError, so the client
                // receives only the fault code and not the exception itself.
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }

        /// <summary>
        /// Persists an unused barcode.
        /// </summary>
        public void StoreNewBarcode(string promotionKey, string content)
        {
            try
            {
                // Both the key and the content are required; an empty content string counts as
                // missing.
                if (string.IsNullOrEmpty(promotionKey) || (string.IsNullOrEmpty(content)))
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }

                Barcode barcode = new Barcode(promotionKey);
                // A key that already exists is refused with BarcodeExists rather than overwritten,
                // so Persist runs only for keys not yet stored.
                if (barcode.Exists())
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.BarcodeExists);
                }

                barcode.Persist(content);
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }

        /// <summary>
        /// Locks a barcode.
        /// </summary>
        public void LockBarcode(string promotionKey, double timeoutSeconds)
        {
            try
            {
                if (string.IsNullOrEmpty(promotionKey))
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }

                // The caller's address comes from the incoming WCF message; when the transport
                // supplies no remote endpoint, the request is refused as UnknownSource instead of
                // being locked for an unnamed client.
                RemoteEndpointMessageProperty endpoint = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                if (endpoint == null)
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownSource);
                }

                // Only this operation uses the constructor that takes timeoutSeconds; the value is
                // passed through unchecked, so zero or negative values reach Barcode as given.
                Barcode barcode = new Barcode(promotionKey, timeoutSeconds);
                barcode.Lock(endpoint.Address);
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }

        /// <summary>
        /// Unlocks a barcode.
        /// </summary>
        public void UnlockBarcode(string promotionKey)
        {
            try
            {
                if (string.IsNullOrEmpty(promotionKey)) 
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }
                
                // Same endpoint lookup as in LockBarcode, so Unlock receives the caller's address
                // in the same form that Lock did.
                RemoteEndpointMessageProperty endpoint = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                if (endpoint == null)
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownSource);
                }

                Barcode barcode = new Barcode(promotionKey);
                barcode.Unlock(endpoint.Address);
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }

        /// <summary>
        /// Marks a barcode as used.
        /// </summary>
        public void UseBarcode(string promotionKey)
        {
            try
            {
                if (string.IsNullOrEmpty(promotionKey))
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }

                RemoteEndpointMessageProperty endpoint = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                if (endpoint == null)
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownSource);
                }

                Barcode barcode = new Barcode(promotionKey);
                // Marking a barcode as used also passes the caller's address, just as Lock and
                // Unlock do.
                barcode.Use(endpoint.Address);
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }

        /// <summary>
        /// Gets the barcode content (if locked by the requestor).
        /// </summary>
        public string GetBarcodeContent(string promotionKey)
        {
            try
            {
                if (string.IsNullOrEmpty(promotionKey)) 
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }

                RemoteEndpointMessageProperty endpoint = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                if (endpoint == null)
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownSource);
                }

                Barcode barcode = new Barcode(promotionKey);
                // Whether content is returned is decided by Barcode.GetContent for this caller's
                // address; this method adds no check of its own.
                return barcode.GetContent(endpoint.Address);
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }
        
        /// <summary>
        /// Releases all barcodes currently locked.
        /// </summary>
        public void ReleaseLockedBarcodes(string barcodeFolder)
        {
            try
            {
                // Here the argument is a folder path, not a promotion key, and no caller address
                // is read, so any client can release every lock in that folder.
                if (string.IsNullOrEmpty(barcodeFolder))
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }

                // Only files that Barcode reports as Locked are listed; an empty folder, or one
                // without locked files, leaves the loop with no work.
                string[] files = Barcode.GetFilesInBarcodeFolder(barcodeFolder, BarcodeStatus.Locked);
                string key;
                foreach (string file in files)
                {
                    // The key is derived from each file path, and UnlockInFolder receives that
                    // same file, so releasing does not depend on which client set the lock.
                    key = Barcode.GetFilePromotionKey(file);
                    Barcode barcode = new Barcode(key);

                    // An exception on one file ends the loop and becomes a fault, so the files
                    // after it stay locked until the next call.
                    barcode.UnlockInFolder(file);
                }
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }

        /// <summary>
        /// Gets the barcode status corresponding for the client at the time of the end of POS session.
        /// </summary>
        public BarcodeStatus GetClientBarcodeStatus(string promotionKey)
        {
            try
            {
                if (string.IsNullOrEmpty(promotionKey))
                {
                    throw new FaultException<OperationServiceFault>(OperationServiceFault.MissingParameter);
                }

                // Unlike GetBarcodeCurrentStatus, this uses a static Barcode lookup and builds no
                // instance.
                return Barcode.GetClientStatus(promotionKey);
            }
            catch (FaultException<OperationServiceFault> exp)
            {
                throw exp;
            }
            catch (System.ApplicationException appExp)
            {
                LogHelper.LogAllErrorExceptions(appExp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.ApplicationException);
            }
            catch (Exception exp)
            {
                LogHelper.LogAllErrorExceptions(exp, LogEventID.EventID.OperationServiceException);
                throw new FaultException<OperationServiceFault>(OperationServiceFault.UnknownError);
            }
        }

        #endregion
    }
}
