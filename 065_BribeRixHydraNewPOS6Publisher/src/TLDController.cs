/*
 * Sets up and tears down the TLD pipeline through static state. The overload taking queue settings
 * hooks a process-wide exception logger, initializes and starts the Hydra bus, then hands off to
 * the overload taking the bus. That overload builds the TLD interface and publisher, starts the
 * interface thread and its listeners, and checks that the listeners came up. Publish and Stop work
 * on the interface stored by Start, so Start must run first.
 */
using System;
using System.Linq;
using log4net;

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

			// For FileListener and XmlRpcListener the constructor builds one listener per
			// configured mapping entry, while MethodCall gets none.
			mTLDInterface = new TLDInterface(type);
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "NewPOS6Interface started...");

			// The publisher is created before the interface thread and listeners start.
			mTLDPublisher = new TLDPublisher(mHydraInterface, mTLDInterface, msgEvtXml);
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "TLD Publisher started...");

			mTLDInterface.Start();
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "NewPOS6Interface.Start started...");

			// MethodCall has no listeners because its messages arrive through Publish, so the
			// listener checks skip that type.
			if (type != TLDInterfaceType.MethodCall && mTLDInterface.GetListenerCount() == 0)
			{
				LoggerUtil.LogMessage(0, "No listeners were started, exiting");
				return false;
			}

			// wait for listeners to start
			System.Threading.Thread.Sleep(3000);

			// A listener counts as alive while its thread is not Stopped, so one whose loop
			// already exited during the three-second wait fails this check.
			if (type != TLDInterfaceType.MethodCall && !mTLDInterface.IsListenerAlive())
			{
				LoggerUtil.LogMessage(0, "No listeners are running, exiting");
				return false;
			}

			return true;
		}

        public static bool Start(TLDInterfaceType type, string msmqTransportConfig_InputQueue, string msmqTransportConfig_ErrorQueue, int msmqTransportConfig_NumberOfWorkerThreads, int msmqTransportConfig_MaxRetries, string msmqSubscriptionStorageConfig_Queue, int msgEvtXml)
        {
            // The handler only logs; whether the process ends is decided by the runtime and
            // reported through IsTerminating.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            LoggerUtil.LogMessage(0, string.Format("====== TLDPublisher is starting up ======"));

            HydraInterface hydraInterface = new HydraInterface();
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

            // The bus object is passed on to become the shared mHydraInterface.
            return Start(type, ref hydraInterface, msgEvtXml);
        }

		public static void Stop()
		{
            LoggerUtil.LogMessage(0, string.Format("===== TLDPublisher is shutting down ====="));

			// The null check lets Stop run even when Start never built an interface.
			if (mTLDInterface != null)
			{
				mTLDInterface.Stop();
				// Join blocks until every listener thread and then the interface thread has
				// returned.
				mTLDInterface.Join();
			}
		}

		/// <summary>
		/// Only the MethodCall type enqueues anything; the interface's own result is not passed
		/// back, and this method returns true.
		/// </summary>
		public static bool Publish(string xml)
		{
			mTLDInterface.Publish(xml);

			return true;
		}

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The flag turns the text into "did terminate" or "did not terminate".
            Console.WriteLine(string.Format("An unhandled exception occurred, the exception did{0} terminate the publisher: {1}", (e.IsTerminating ? "" : " not"), e.ExceptionObject.ToString()));
            LoggerUtil.LogMessage(0, string.Format("An unhandled exception occurred, the exception did{0} terminate the publisher", (e.IsTerminating ? "" : " not")), e.ExceptionObject as Exception);
        }
	}
}
