/*
 * Runs a child process that publishes an AppDomainManager singleton over an IPC remoting channel
 * and stays alive only as long as a given parent process. StartPluginHost parses the arguments,
 * installs crash dumping, registers the channel and service, then sets a named event to tell the
 * parent the endpoint is ready. It then blocks until the process with the given PID exits.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using ZaldeVio.Framework.Common;
using ZaldeVio.Framework.Common.Wrappers.Process;
using ZaldeVio.Framework.Microkernel.MiniDump;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public class ZaldeVioPluginHost
    {
        private readonly ICrashHandler _crashHandler;
        private readonly IProcessFactory _processFactory;

        /// <summary>
        /// Uses minidump crash handling and the real process factory; the other constructor lets
        /// tests supply both.
        /// </summary>
        public ZaldeVioPluginHost() : this(new MinidumpCrashHandler(), new ProcessFactory())
        {
        }

        public ZaldeVioPluginHost(ICrashHandler crashHandler, IProcessFactory processFactory)
        {
            _crashHandler = crashHandler;
            _processFactory = processFactory;
        }

        public void StartPluginHost(string[] args)
        {
            Utils.IgnoreErrors(() => AppDomain.MonitoringIsEnabled = true);

            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            ThreadPoolConfigurator.Configure(800, 1000);

            // Splitting at most once keeps any '=' inside a value, so "-ObjectUri=a=b" yields the
            // value "a=b"; an argument without '=' throws when its value is read.
            var splittedArgs = args.Select(arg => arg.Split(new[] {'='}, 2));
            // The first character of each key is dropped, so "-PID=42" gives key "PID"; a repeated
            // key throws here, and a missing required key throws on lookup below.
            var argumentsDictionary = splittedArgs.ToDictionary(splittedArg => splittedArg[0].Substring(1), splittedArg => splittedArg[1]);

            var pid = argumentsDictionary["PID"];
            var portName = argumentsDictionary["PortName"];
            var objectUri = argumentsDictionary["ObjectUri"];
            var initializeEventName = argumentsDictionary["InitializeEventName"];
            var minidumpOutput = argumentsDictionary["MiniDumpOutput"];

            _crashHandler.InstallUnhandledExceptionFilter(minidumpOutput);

            var rcwType = typeof (AppDomainManager);
            var ipcChannel = IpcRemotingUtil.CreateIpcChannel(portName);
            var wellKnownTypeEntry = new System.Runtime.Remoting.WellKnownServiceTypeEntry(rcwType, objectUri,
                System.Runtime.Remoting.WellKnownObjectMode.Singleton);

            System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(ipcChannel, true);
            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(wellKnownTypeEntry);

            // The event is set only after registration, so the parent sees a reachable endpoint;
            // OpenExisting throws if no event has this name.
            using (var eventWaitHandle = System.Threading.EventWaitHandle.OpenExisting(initializeEventName))
            {
                eventWaitHandle.Set();
            }

            using (var process = _processFactory.GetProcess(int.Parse(pid)))
            {
                // ownsHandle is false, so disposing the event leaves the process handle to the
                // process object; WaitOne returns when the parent process exits.
                using (var waitForProcessToExitWaitHandle = new ManualResetEvent(false) {SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(process.Handle, false)})
                    waitForProcessToExitWaitHandle.WaitOne();
            }
        }

        [SecurityCritical]
        [ExcludeFromCodeCoverage]
        [HandleProcessCorruptedStateExceptions]
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            var exceptionObject = unhandledExceptionEventArgs.ExceptionObject;
            // Thrown objects that are not Exceptions are wrapped so they can still be logged.
            var sourceException = exceptionObject as Exception ?? new NotSupportedException(string.Format(
                "Unhandled exception does not derive from System.Exception.\n{0}", exceptionObject));

            var senderAsString = sender == null
                ? "unknown"
                : sender.ToString().Replace(Environment.NewLine, " ").TrimEnd(new char[0]);

            Console.Error.WriteLine(
                "Unhandled exception event raised in default Application Domain. Sender: '{0}'.\n{1}",
                senderAsString, sourceException);


            // Non-terminating events are only logged.
            if (!unhandledExceptionEventArgs.IsTerminating)
                return;

            Console.Error.WriteLine("Application will terminate with exit code {0} due to unhandled exception raised in default Application Domain.", 1);

            Environment.Exit(1);
        }
    }
}
