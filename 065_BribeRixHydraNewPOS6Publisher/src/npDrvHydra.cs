/*
 * Wraps the static DirectDrvController in instance methods. Each method forwards to the matching
 * controller call and turns any exception into a log entry and a false return, so callers get a
 * bool instead of an exception. Because the controller keeps its state in static fields, every
 * npDrvHydra instance drives the same interfaces.
 */
using System;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class npDrvHydra
    {
        public npDrvHydra()
        { }
        /// <summary>
        /// success stays false unless the controller call returns, so a false from bus setup and a
        /// thrown exception both come back as false. Only the exception is logged here.
        /// </summary>
        public bool Start(string msmqTransportConfig_InputQueue, string msmqTransportConfig_ErrorQueue, int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries, string msmqSubscriptionStorageConfig_Queue, string newPOS6Publisher_RegisterMapping, int newPOS6Publisher_OrderIDDigits, int msgEvtXml)
        {
            bool success = false;
            try
            {
                success = DirectDrvController.Start(
                    msmqTransportConfig_InputQueue, 
                    msmqTransportConfig_ErrorQueue, 
                    msmqTransportConfig_NumberOfWorkerThreads,
                    msmqTransportConfig_MaxRetries, 
                    msmqSubscriptionStorageConfig_Queue, 
                    newPOS6Publisher_RegisterMapping, 
                    newPOS6Publisher_OrderIDDigits, 
                    msgEvtXml);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.NONE, String.Format("An exception occurred starting the Controller", this.ToString()), ex);
            }
            return success;
        }
        /// <summary>
        /// The log file path is set before delegating, so it is already applied when the controller
        /// writes its startup messages through the logger.
        /// </summary>
        public bool Start(string logFilePath, string msmqTransportConfig_InputQueue, string msmqTransportConfig_ErrorQueue, int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries, string msmqSubscriptionStorageConfig_Queue, string newPOS6Publisher_RegisterMapping, int newPOS6Publisher_OrderIDDigits, int msgEvtXml)
        {
            LoggerUtil.SetLogFilePath(logFilePath);
            return Start(
                msmqTransportConfig_InputQueue,
                msmqTransportConfig_ErrorQueue,
                msmqTransportConfig_NumberOfWorkerThreads,
                msmqTransportConfig_MaxRetries,
                msmqSubscriptionStorageConfig_Queue,
                newPOS6Publisher_RegisterMapping,
                newPOS6Publisher_OrderIDDigits,
                msgEvtXml);
        }

        /// <summary>
        /// Returns true only if the controller's Stop returned without throwing. An exception
        /// during shutdown is logged and reported as false.
        /// </summary>
        public bool Stop()
        {
            bool success = false;
            try
            {
                DirectDrvController.Stop();
                success = true;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.NONE, String.Format("An exception occurred stopping the Controller", this.ToString()), ex);
            }
            return success;
        }

        /// <summary>
        /// Publishing before a successful Start makes the controller throw on its null interface.
        /// That exception is caught here, logged and returned as false.
        /// </summary>
        public bool TLDPublish(string xml)
        {
            try
            {
                return DirectDrvController.TLDPublish(xml);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.NONE, String.Format("An exception occurred publishing to the TLD Controller", this.ToString()), ex);
            }
            return false;
        }

        /// <summary>
        /// AssemblyMonitorId and xml pass through unchanged to the controller, which sends them as
        /// a HubHook message.
        /// </summary>
        public bool ORBPublish(string AssemblyMonitorId, string xml)
        {
            try
            {
                return DirectDrvController.ORBPublish(AssemblyMonitorId, xml);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.NONE, String.Format("An exception occurred publishing to the ORB Controller", this.ToString()), ex);
            }
            return false;
        }

        /// <summary>
        /// Same path as ORBPublish, but the controller sends the message as CODService.
        /// </summary>
        public bool CODPublish(string AssemblyMonitorId, string xml)
        {
            try
            {
                return DirectDrvController.CODPublish(AssemblyMonitorId, xml);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.NONE, String.Format("An exception occurred publishing to the COD Controller", this.ToString()), ex);
            }
            return false;
        }
    }
}
