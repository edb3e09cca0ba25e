/*
 * Keeps the one set of Hydra, TLD and NewPOS6 interface objects and their publishers in static
 * fields and wires them together. The long Start overload hooks unhandled-exception logging,
 * initializes and starts a HydraInterface bus from the MSMQ settings, and hands the bus to the
 * short overload. The short overload builds the TLD side first and then the NewPOS6 side. The
 * publish methods forward XML to the started interfaces and depend on Start having run, and Stop
 * shuts the two interfaces down in the same order they were started.
 */
using System;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class DirectDrvController
    {
        /// <summary>
        /// Every publisher built in Start shares this bus object, which is either created by the
        /// long overload or passed in by a caller of the short one.
        /// </summary>
        private static HydraInterface mHydraInterface;
        private static TLDInterface mTLDInterface;
        private static TLDPublisher mTLDPublisher;

        private static NewPOS6Interface mNewPOS6Interface;
        private static ORBPublisher mORBPublisher;
        private static CODPublisher mCODPublisher;

        /// <summary>
        /// Always returns true; any failure while building the interfaces surfaces as an exception
        /// instead.
        /// </summary>
        public static bool Start(ref HydraInterface hydraInterface, string newPOS6Publisher_RegisterMapping, int newPOS6Publisher_OrderIDDigits, int msgEvtXml)
        {
            mHydraInterface = hydraInterface;
            StartTLDInterface(msgEvtXml);
            StartNP6Interface(newPOS6Publisher_RegisterMapping, newPOS6Publisher_OrderIDDigits);
            return true;
        }

        private static void StartNP6Interface(string newPOS6Publisher_RegisterMapping, int newPOS6Publisher_OrderIDDigits)
        {
            // ORBPublisher and CODPublisher both receive this same NewPOS6Interface, and its Start
            // is called only after both are constructed.
            mNewPOS6Interface = new NewPOS6Interface(true);
            LoggerUtil.LogMessage(MessageCode.NONE, "NewPOS6Interface created...");
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "NewPOS6Interface created...");
            // Only the ORB publisher receives the register mapping and the order ID digit count;
            // the COD publisher gets just the two interfaces.
            mORBPublisher = new ORBPublisher(mHydraInterface, mNewPOS6Interface, newPOS6Publisher_RegisterMapping, newPOS6Publisher_OrderIDDigits);
            LoggerUtil.LogMessage(MessageCode.NONE, "ORB Publisher created...");
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "ORB Publisher created...");
            mCODPublisher = new CODPublisher(mHydraInterface, mNewPOS6Interface);
            LoggerUtil.LogMessage(MessageCode.NONE, "COD Publisher created...");
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "COD Publisher created...");
            mNewPOS6Interface.Start();
            LoggerUtil.LogMessage(MessageCode.NONE, "NewPOS6Interface started...");
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "NewPOS6Interface started...");
        }

        private static void StartTLDInterface(int msgEvtXml)
        {
            // The TLD interface is created in MethodCall mode, and, as on the NewPOS6 side, its
            // publisher is built before Start. msgEvtXml passes through unchanged to TLDPublisher.
            mTLDInterface = new TLDInterface(TLDInterfaceType.MethodCall);
            LoggerUtil.LogMessage(MessageCode.NONE, "TLD Interface created...");
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "TLD Interface created...");
            mTLDPublisher = new TLDPublisher(mHydraInterface, mTLDInterface, msgEvtXml);
            LoggerUtil.LogMessage(MessageCode.NONE, "TLD Publisher created...");
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "TLD Publisher created...");
            mTLDInterface.Start();
            LoggerUtil.LogMessage(MessageCode.NONE, "TLD Interface started...");
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "TLD Interface started...");
        }
        
        
        
        public static bool Start( string msmqTransportConfig_InputQueue,
                string msmqTransportConfig_ErrorQueue,
                int msmqTransportConfig_NumberOfWorkerThreads,
                int msmqTransportConfig_MaxRetries,

                string msmqSubscriptionStorageConfig_Queue,

                string newPOS6Publisher_RegisterMapping,
                int newPOS6Publisher_OrderIDDigits, int msgEvtXml)
        {
            // The handler is registered before anything else so that unhandled exceptions during
            // startup and afterwards are logged.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            LoggerUtil.LogMessage(MessageCode.NONE, string.Format("====== {0} is starting up ======", "HydraPublisher"));
            HydraInterface hydraInterface = new HydraInterface();
            // Initializing the bus and starting it are separate steps. If either returns false, no
            // interface is created and the publish methods have nothing to send through.
            if (!hydraInterface.InitializePublisher(msmqTransportConfig_InputQueue, msmqTransportConfig_ErrorQueue, msmqTransportConfig_NumberOfWorkerThreads, msmqTransportConfig_MaxRetries, msmqSubscriptionStorageConfig_Queue))
            {
                LoggerUtil.LogMessage(MessageCode.NONE, "Can not initialize the Hydra bus, exiting");
                return false;
            }
            if (!hydraInterface.StartBus(msmqTransportConfig_InputQueue, msmqTransportConfig_ErrorQueue, msmqSubscriptionStorageConfig_Queue))
            {
                LoggerUtil.LogMessage(MessageCode.NONE, "Can not start the Hydra bus, exiting");
                return false;
            }
            Console.WriteLine("{0} - {1}", DateTime.Now.ToString("HH:mm:ss.fff"), "Hydra started...");
            // The local bus object is passed by ref to match the overload's signature, and the
            // callee stores it in mHydraInterface.
            return Start(ref hydraInterface, newPOS6Publisher_RegisterMapping, newPOS6Publisher_OrderIDDigits, msgEvtXml);
        }
        
        /// <summary>
        /// Each interface is null-checked, so Stop can run even when Start failed before creating
        /// it. Each one is stopped and joined before the next is touched.
        /// </summary>
        public static void Stop()
        {
            LoggerUtil.LogMessage(MessageCode.NONE, string.Format("===== {0} is shutting down =====", "HydraPublisher"));
            if (mTLDInterface != null)
            {
                //Stop the TLD interface
                mTLDInterface.Stop();
                mTLDInterface.Join();
            }
            if (mNewPOS6Interface != null)
            {
                //Stop the NewPOS6 interface
                mNewPOS6Interface.Stop();
                mNewPOS6Interface.Join();
            }
        }

        /// <summary>
        /// Start must have run first, otherwise mTLDInterface is null and the call throws. It
        /// returns true whenever Publish returns without throwing.
        /// </summary>
        public static bool TLDPublish(string xml)
        {
            mTLDInterface.Publish(xml);
            return true;
        }

        /// <summary>
        /// ORB and COD publishing share the one NewPOS6 interface and differ only in message type:
        /// HubHook here, CODService in CODPublish.
        /// </summary>
        public static bool ORBPublish(string assemblyMonitorId, string xml)
        {
            mNewPOS6Interface.publish(assemblyMonitorId, xml, NewPOS6MessageType.HubHook);
            return true;
        }

        public static bool CODPublish(string assemblyMonitorId, string xml)
        {
            mNewPOS6Interface.publish(assemblyMonitorId, xml, NewPOS6MessageType.CODService);
            return true;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // IsTerminating picks the wording: true gives "did terminate", and false inserts "
            // not". The console gets the full exception text, while the logger gets the object
            // cast with as, which is null if something other than an Exception was thrown.
            Console.WriteLine(String.Format("An unhandled exception occurred, the exception did{0} terminate the publisher: {1}", e.IsTerminating ? "" : " not", e.ExceptionObject.ToString()));
            LoggerUtil.LogMessage(MessageCode.NONE, String.Format("An unhandled exception occurred, the exception did{0} terminate the publisher", e.IsTerminating ? "" : " not"), e.ExceptionObject as Exception);
        }
    }
}
