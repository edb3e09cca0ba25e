/*
 * Starts and stops the publisher process. Start registers the unhandled-exception logger, brings
 * up the Hydra bus, creates the NewPOS6 interface and attaches the ORB and COD publishers to it.
 * Only then does it start listening, so both publishers are subscribed before the interface is
 * started. Any failing step logs an error and returns false. Stop halts and joins the interface if
 * one was created.
 */
using System;
using System.Linq;
using System.Reflection;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class Controller
    {
        private static HydraInterface mHydraInterface;
		private static NewPOS6Interface mNewPOS6Interface;
        private static ORBPublisher mORBPublisher;
        private static CODPublisher mCODPublisher;

        public static bool Start(string[] args)
        {
            // Registered before anything else, so any later unhandled exception in the process is
            // logged.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Falls back to this assembly when there is no entry assembly, so a version can still
            // be logged.
            Version v = (Assembly.GetEntryAssembly() ?? typeof(Controller).Assembly).GetName().Version;
            LoggerUtil.LogMessage(1100, string.Format("====== NewPOS6Publisher {0}.{1}.{2}.{3} is starting up ======", v.Major, v.Minor, v.Build, v.Revision));
            mHydraInterface = new HydraInterface();
            if (!mHydraInterface.InitializePublisher())
            {
                LoggerUtil.LogMessage(5100, "Can not initialize the Hydra bus, exiting");
                return false;
            }

            if (!mHydraInterface.StartBus())
            {
                LoggerUtil.LogMessage(5101, "Can not start the Hydra bus, exiting");
                return false;
            }
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "Hydra started...");
            mNewPOS6Interface = new NewPOS6Interface();
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "NewPOS6Interface started...");
            mORBPublisher = new ORBPublisher(mHydraInterface, mNewPOS6Interface);
            mCODPublisher = new CODPublisher(mHydraInterface, mNewPOS6Interface);
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "Publishers started...");

            mNewPOS6Interface.Start();
            Console.WriteLine("{0:HH:mm:ss.fff} - {1}", DateTime.Now, "NewPOS6Interface.Start started...");
            // A listener count of zero means nothing could be started, so startup fails at once.
            if (mNewPOS6Interface.GetListenerCount() == 0)
            {
                LoggerUtil.LogMessage(5102, "No listeners were started, exiting");
                return false;
            }
            // Waits three seconds so listeners have time to fail, then checks that at least one is
            // still alive.
            System.Threading.Thread.Sleep(3000);
            if (!mNewPOS6Interface.IsListenerAlive())
            {
                LoggerUtil.LogMessage(5103, "No listeners are running, exiting");
                return false;
            }
            return true;
        }

		public static bool Start(string[] args, ref HydraInterface hydraInterface)
        {
			bool result = Start(args);
            // The caller's reference is assigned only on success; on failure it keeps whatever it
            // held.
            if (result == true)
                hydraInterface = mHydraInterface;
            return result;
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // IsTerminating picks the wording, giving either "did terminate" or "did not
            // terminate".
            Console.WriteLine("An unhandled exception occurred, the exception did{0} terminate the publisher: {1}", e.IsTerminating ? "" : " not", e.ExceptionObject.ToString());
            LoggerUtil.LogMessage(5104, String.Format("An unhandled exception occurred, the exception did{0} terminate the publisher", e.IsTerminating ? "" : " not"), e.ExceptionObject as Exception);
        }

        public static void Stop()
        {
            Version v = (Assembly.GetEntryAssembly() ?? typeof(Controller).Assembly).GetName().Version;
            LoggerUtil.LogMessage(1101, string.Format("===== NewPOS6Publisher {0}.{1}.{2}.{3} is shutting down =====", v.Major, v.Minor, v.Build, v.Revision));
            if (mNewPOS6Interface != null)
            {
                mNewPOS6Interface.Stop();
                mNewPOS6Interface.Join();
            }
        }
    }
}
