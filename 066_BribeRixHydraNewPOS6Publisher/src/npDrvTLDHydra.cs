/*
 * Exposes instance methods that forward to the static TLDController, always in MethodCall mode,
 * and turns any exception into a logged event and a false result. Because the controller's state
 * is static, every instance shares the same bus and interface.
 */
using System;
using Common.Logging;
using BribeRix.Hydra.NewPOS6Publisher;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class npDrvTLDHydra
    {
        public npDrvTLDHydra()
        {
            //empty
        }

        public bool Start(String logFilePath, String msmqTransportConfig_InputQueue, String msmqTransportConfig_ErrorQueue, int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries, String msmqSubscriptionStorageConfig_Queue, int msgEvtXml)
        {
            // The log file path is set before anything else, so start-up messages already go to
            // the new file.
            LoggerUtil.SetLogFilePath(logFilePath);
            return Start(msmqTransportConfig_InputQueue, msmqTransportConfig_ErrorQueue, msmqTransportConfig_NumberOfWorkerThreads, msmqTransportConfig_MaxRetries, msmqSubscriptionStorageConfig_Queue, msgEvtXml);
        }

        public bool Start(String msmqTransportConfig_InputQueue, String msmqTransportConfig_ErrorQueue, int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries, String msmqSubscriptionStorageConfig_Queue, int msgEvtXml)
        {
            bool success = false;
            try
            {
                // Fixed to MethodCall, so the controller skips its listener checks and XML is fed
                // in through Publish.
                success = TLDController.Start(TLDInterfaceType.MethodCall, msmqTransportConfig_InputQueue, msmqTransportConfig_ErrorQueue, msmqTransportConfig_NumberOfWorkerThreads, msmqTransportConfig_MaxRetries, msmqSubscriptionStorageConfig_Queue, msgEvtXml);
            }
            catch (Exception e)
            {
                // Event ID 0 means this exception is logged at Debug level, not Error.
                LoggerUtil.LogMessage(0, String.Format("An exception occurred starting the Controller", ToString()), e);
            }
            return success;
        }

        public bool Stop()
        {
            bool success = false;
            try
            {
                TLDController.Stop();
                // Success only means that TLDController.Stop returned without throwing.
                success = true;
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(0, String.Format("An exception occurred stopping the Controller", ToString()), e);
            }
            return success;
        }

        public bool Publish(String xml)
        {
            try
            {
                // An exception while publishing, for example before Start has created the
                // interface, is logged and reported as false.
                return TLDController.Publish(xml);
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(0, String.Format("An exception occurred publishing to the Controller", ToString()), e);
            }
            return false;
        }
    }
}
