#if !MONO
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;

namespace ZaldeVio.DbServer
{
    public class Program
    {
        public const string DatabasePortArgument = "DatabasePort";
        public const string DatabaseFolderArgument = "DatabaseFolder";
        public const string RunDbInMemoryArgument = "RunDbInMemory";
        public const string ProcessIdArgument = "Pid";
        public const string InitializeEventArgument = "InitializeEvent";
        public const string ShutdownEventArgument = "ShutdownEvent";
        public const string DatabaseMutexArgument = "DatabaseMutex";
        public const string MiniDumpOutputArgument = "MiniDumpOutput";
        public const string RavenPluginsDirectoryArgument = "RavenPluginsDirectory";

        public static bool KillProcessAfterExecution = true;

        private const int CouldNotParseArgumentsError = 1;
        private const int ErrorDuringExecution = 2;
        private const int UnexpectedError = 3;

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static int Main(string[] args)
        {
            try
            {
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                DatabaseServerOptions options;
                if (!TryParseArguments(args, out options))
                    return CouldNotParseArgumentsError;

                if (!Run(options))
                    return ErrorDuringExecution;

                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Unexpected error in entry point.\n{0}", exception);
                return UnexpectedError;
            }
            finally
            {
                KillIfNeeded();
            }
        }

        [SecurityCritical]
        [ExcludeFromCodeCoverage]
        [HandleProcessCorruptedStateExceptions]
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            var exception = unhandledExceptionEventArgs.ExceptionObject as Exception
                            ?? new NotSupportedException($"Unhandled exception does not derive from System.Exception.\n{unhandledExceptionEventArgs.ExceptionObject}");

            var senderName = sender == null
                ? "unknown"
                : sender.ToString().Replace(Environment.NewLine, " ").TrimEnd();

            Console.Error.WriteLine("Unhandled exception event raised in default Application Domain. Sender: '{0}'.\n{1}", senderName, exception);

            if (unhandledExceptionEventArgs.IsTerminating)
            {
                Console.Error.WriteLine("Application will terminate with exit code {0} due to unhandled exception raised in default Application Domain.", UnexpectedError);
                Environment.Exit(UnexpectedError);
            }
        }

        [ExcludeFromCodeCoverage]
        private static void KillIfNeeded()
        {
            if (KillProcessAfterExecution)
                System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private static bool TryParseArguments(IEnumerable<string> args, out DatabaseServerOptions options)
        {
            try
            {
                var argsAsDict = args
                    .Select(a => a.Split(new[] { '=' }, 2))
                    .ToDictionary(a => a[0].Substring(1), a => a[1]);

                options = new DatabaseServerOptions
                {
                    Port = argsAsDict.Get<int, string, string>(DatabasePortArgument),
                    Folder = argsAsDict.Get<string, string, string>(DatabaseFolderArgument),
                    RunInMemory = argsAsDict.Get<bool, string, string>(RunDbInMemoryArgument),
                    ParentProcessId = argsAsDict.Get<int, string, string>(ProcessIdArgument),
                    InitializedEventName = argsAsDict.Get<string, string, string>(InitializeEventArgument),
                    ShutdownEventName = argsAsDict.Get<string, string, string>(ShutdownEventArgument),
                    MutexName = argsAsDict.Get<string, string, string>(DatabaseMutexArgument),
                    MiniDumpOutputPath = argsAsDict.Get<string, string, string>(MiniDumpOutputArgument),
                    RavenPluginsDirectory = argsAsDict.Get<string, string, string>(RavenPluginsDirectoryArgument)
                };

                return true;
            }
            catch
            {
                options = null;
                return false;
            }
        }

        private static bool Run(DatabaseServerOptions options)
        {
            try
            {
                var dbServer = new DatabaseServer(options);

                ShutdownNotifier.Start();
                ShutdownNotifier.ShuttingDown += args => { dbServer.Dispose(); };

                using (dbServer)
                {
                    dbServer.Run();
                }
                return true;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Unexpected error during execution of Database Server.\n{0}", exception);
                return false;
            }
            finally
            {
                ShutdownNotifier.Stop();
            }
        }
    }
}
#endif
