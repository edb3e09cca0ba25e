/*
 * Runs the program's start-up and shut-down sequence using static state. The long Start overload
 * registers an unhandled-exception logger, then initializes and starts the bus through
 * HydraInterface. It hands the bus to the short overload, which creates a TLDInterface of the
 * requested type, wires a TLDPublisher to both and starts the interface. For types other than
 * MethodCall, it then checks that listeners were started and are still alive after three seconds.
 * Publish and Stop act on the interface kept by the last Start.
 */
using System;
using System.Threading;
using BribeRix.Hydra.NewPOS6Publisher;
using BribeRix.Hydra.NP6STLD.Messages.v._2._0._0._0;
namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class TLDController
    {
        private static HydraInterface mHydraInterface;
        private static TLDInterface mTLDInterface;
        private static TLDPublisher mTLDPublisher;

        public static bool Start(TLDInterfaceType type, ref HydraInterface hydraInterface, int msgEvtXml)
        {
            mHydraInterface = hydraInterface;

            mTLDInterface = new TLDInterface(type);
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "NewPOS6Interface started...");

            // msgEvtXml is passed through unchanged to the publisher.
            mTLDPublisher = new TLDPublisher(mHydraInterface, mTLDInterface, msgEvtXml);
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "TLD Publisher started...");

            mTLDInterface.Start();
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "NewPOS6Interface.Start started...");

            // MethodCall mode skips both listener checks; npDrvTLDHydra uses that mode and passes
            // XML in through Publish.
            if ((type != TLDInterfaceType.MethodCall) && (mTLDInterface.GetListenerCount() == 0))
            {
                LoggerUtil.LogMessage(0, "No listeners were started, exiting");
                return false;
            }

            // Waits three seconds so that a listener which stops soon after starting fails the
            // IsListenerAlive check. The wait also happens in MethodCall mode.
            Thread.Sleep(3000);

            if ((type != TLDInterfaceType.MethodCall) && (!mTLDInterface.IsListenerAlive()))
            {
                LoggerUtil.LogMessage(0, "No listeners are running, exiting");
                return false;
            }
            return true;
        }

        public static bool Start(TLDInterfaceType type, string msmqTransportConfig_InputQueue, string msmqTransportConfig_ErrorQueue, int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries, string msmqSubscriptionStorageConfig_Queue, int msgEvtXml)
        {
            // The handler is added on every call, so starting twice registers it twice.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            LoggerUtil.LogMessage(0, String.Format("====== TLDPublisher is starting up ======"));

            HydraInterface hydraInterface = new HydraInterface();
            // A failure to initialize or to start the bus returns false before the interface and
            // publisher are created, so the static fields from any earlier run stay as they were.
            if (!hydraInterface.InitializePublisher(msmqTransportConfig_InputQueue, msmqTransportConfig_ErrorQueue, msmqTransportConfig_NumberOfWorkerThreads, msmqTransportConfig_MaxRetries, msmqSubscriptionStorageConfig_Queue))
            {
                LoggerUtil.LogMessage(0, "Can not initialize the Hydra bus, exiting");
                return false;
            }

            if (!hydraInterface.StartBus(msmqTransportConfig_InputQueue, msmqTransportConfig_ErrorQueue, msmqSubscriptionStorageConfig_Queue))
            {
                LoggerUtil.LogMessage(0, "Can not start the Hydra bus, exiting");
                return false;
            }
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "Hydra started...");

            return Start(type, ref hydraInterface, msgEvtXml);
        }

        public static void Stop()
        {
            LoggerUtil.LogMessage(0, String.Format("===== TLDPublisher is shutting down ====="));

            // Does nothing if Start never created the interface; the bus itself is not stopped
            // here, and the static fields are not cleared.
            if (mTLDInterface != null)
            {
                mTLDInterface.Stop();
                mTLDInterface.Join();
            }
        }

        public static bool Publish(String xml)
        {
            // If Start has not yet created the interface, this throws, and npDrvTLDHydra catches
            // it. The method returns true whenever no exception occurs.
            mTLDInterface.Publish(xml);
            return true;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine("An unhandled exception occurred, the exception "+(e.IsTerminating ? "did" : "did not")+" terminate the publisher: " + e.ExceptionObject.ToString());
            // The exception object is cast with as, so an object that is not an Exception is
            // logged with a null exception.
            LoggerUtil.LogMessage(0, "An unhandled exception occurred, the exception " + (e.IsTerminating ? "did" : "did not") + " terminate the publisher", e.ExceptionObject as Exception);
        }
    }
}
