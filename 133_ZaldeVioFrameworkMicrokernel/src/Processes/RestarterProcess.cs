using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    /// <summary>
    /// The restart of the running program: the launcher starts the same program with
    /// "-RestartPid={this process id}" followed by the program's own arguments, the microkernel
    /// then stops, and that helper process (<see cref="RestarterProcess"/>) waits for the old
    /// process to end and starts the program again with the original arguments.
    /// </summary>
    public static class RestarterCommandLine
    {
        public const string RestartPidArgument = "-RestartPid=";

        /// <summary>The file and leading arguments that start this program again (under Mono, mono and the exe).</summary>
        internal static ProcessStartInfo CreateStartInfo(params string[] arguments)
        {
            var entry = Assembly.GetEntryAssembly().Location;
            var onMono = Type.GetType("Mono.Runtime") != null;
            var allArguments = (onMono ? new[] { entry } : new string[0]).Concat(arguments).Select(Quote);
            return new ProcessStartInfo
            {
                FileName = onMono ? Process.GetCurrentProcess().MainModule.FileName : entry,
                Arguments = string.Join(" ", allArguments),
                UseShellExecute = false,
                WorkingDirectory = Environment.CurrentDirectory
            };
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }
    }

    [Export(typeof(IRestarterProcessLauncherFactory))]
    public class RestarterProcessLauncherFactory : IRestarterProcessLauncherFactory
    {
        [Import]
        internal IMicrokernel Microkernel { get; set; }

        public IRestarterProcessLauncher CreateNew()
        {
            return new RestarterProcessLauncher(Microkernel.GetProgramArguments() ?? new string[0]);
        }
    }

    public class RestarterProcessLauncher : IRestarterProcessLauncher
    {
        private readonly string[] _programArguments;

        public RestarterProcessLauncher(string[] programArguments)
        {
            _programArguments = programArguments;
        }

        public void Launch()
        {
            var pid = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);
            Process.Start(RestarterCommandLine.CreateStartInfo(new[] { RestarterCommandLine.RestartPidArgument + pid }.Concat(_programArguments).ToArray()));
        }
    }

    /// <summary>
    /// The helper process of a restart ("-RestartPid=N args..."): waits for process N to end,
    /// then starts the program with the remaining arguments. Returns 0 when it started it, 1 when
    /// the arguments carry no process id.
    /// </summary>
    public class RestarterProcess
    {
        public int Run(string[] args)
        {
            var pidArgument = args.FirstOrDefault(a => a.StartsWith(RestarterCommandLine.RestartPidArgument, StringComparison.InvariantCultureIgnoreCase));
            int pid;
            if (pidArgument == null || !int.TryParse(pidArgument.Substring(RestarterCommandLine.RestartPidArgument.Length), out pid))
            {
                return Win32.ExitCodes.Error;
            }

            try
            {
                using (var parent = Process.GetProcessById(pid))
                {
                    parent.WaitForExit();
                }
            }
            catch (ArgumentException)
            {
                // The process has already exited.
            }

            var programArguments = args.Where(a => !a.StartsWith("-Restart", StringComparison.InvariantCultureIgnoreCase)).ToArray();
            Process.Start(RestarterCommandLine.CreateStartInfo(programArguments)).Dispose();
            return Win32.ExitCodes.Success;
        }
    }

    /// <summary>
    /// Writes what is known of a crash of the program (the exception with its inner exceptions
    /// and stack traces) to ZaldeVio.Crash.{time}.txt in the working folder, and returns the text
    /// with the file name.
    /// </summary>
    public static class CrashDumpHelper
    {
        public static string CreateAndWriteDumpFile(Exception exception)
        {
            var text = "ZaldeVio crashed at {0:o}.{1}{2}".Fmt(DateTime.Now, Environment.NewLine, exception);
            var path = Path.GetFullPath("ZaldeVio.Crash.{0:yyyyMMddTHHmmss}.txt".Fmt(DateTime.Now));
            try
            {
                File.WriteAllText(path, text);
                return text + Environment.NewLine + "Written to " + path;
            }
            catch (Exception writeError)
            {
                return text + Environment.NewLine + "Could not be written to {0}: {1}".Fmt(path, writeError.Message);
            }
        }
    }
}
