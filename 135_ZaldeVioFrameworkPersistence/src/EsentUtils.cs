/*
 * Runs the command-line ESE utility (esentutl.exe) against a database directory to check
 * integrity, recover, repair or defragment it, returning the tool's exit code. Each public
 * operation builds the same hidden, redirected start info and adds its own argument string. It
 * sets the working directory to the database directory, so the relative names "Data" and "logs" in
 * the arguments resolve inside it. Before every launch, RunProcess triggers the lazy loader built
 * around CheckAndKillEsentUtl. That step first waits for, or kills, any esentutl processes already
 * running.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.Persistence {
    [Export(typeof(IDatabaseUtils))]
    public class EsentUtils : IDatabaseUtils {
        /// <summary>
        /// Built in the constructor around CheckAndKillEsentUtl and triggered at the start of every
        /// RunProcess call.
        /// </summary>
        private readonly LazyLoader _lazyLoader;

        private const string CheckDataBaseIntegrityArgs = "/g Data /o";
        private const string RecoverDatabaseArgs = "/r RVN /l logs /s system /t /i /o";
        private const string RepairDatabaseArgs = "/p Data /o";
        private const string DefragmentDatabaseArgs = "/d Data /o";

        private const string Esentutl = "esentutl";
        private const string EsentutlExe = "esentutl.exe";

        /// <summary>
        /// Milliseconds each already-running esentutl process is given to exit before it is killed:
        /// 30 × 1000 = 30000, so 30 seconds.
        /// </summary>
        internal int WaitForRunningEsentutl = 30 * 1000;

        #region Constructors
        public EsentUtils() {
            _lazyLoader = new LazyLoader(CheckAndKillEsentUtl);
        }
        #endregion

        /// <summary>
        /// A directory counts as a database only if it holds a file named "Data", the same relative
        /// name the check, repair and defrag arguments pass to the tool.
        /// </summary>
        public bool IsDatabase(string directory) {
            return File.Exists(Path.Combine(directory, "Data"));
        }

        public int CheckDatabaseIntegrity(string databaseDirectory) {
            var processStartInfo = CreateStartInfo();
            processStartInfo.Arguments = CheckDataBaseIntegrityArgs;
            processStartInfo.WorkingDirectory = databaseDirectory;

            return RunProcess(processStartInfo);
        }

        public int RecoverDatabase(string databaseDirectory) {
            var processStartInfo = CreateStartInfo();
            processStartInfo.Arguments = RecoverDatabaseArgs;
            processStartInfo.WorkingDirectory = databaseDirectory;

            return RunProcess(processStartInfo);
        }

        public int RepairDatabase(string databaseDirectory) {
            var processStartInfo = CreateStartInfo();
            processStartInfo.Arguments = RepairDatabaseArgs;
            processStartInfo.WorkingDirectory = databaseDirectory;

            return RunProcess(processStartInfo);
        }

        public int DefragDatabase(string databaseDirectory) {
            var processStartInfo = CreateStartInfo();
            processStartInfo.Arguments = DefragmentDatabaseArgs;
            processStartInfo.WorkingDirectory = databaseDirectory;

            return RunProcess(processStartInfo);
        }

        /// <summary>
        /// Echoes each line of the tool's stdout or stderr to the console, dropping null, empty and
        /// whitespace-only lines.
        /// </summary>
        private static void DataReceived(object sender, DataReceivedEventArgs args) {
            if (String.IsNullOrWhiteSpace(args.Data)) {
                return;
            }

            Console.WriteLine(args.Data);
        }

        /// <summary>
        /// UseShellExecute must be false for the standard output and error redirection set here to
        /// be allowed.
        /// </summary>
        private static ProcessStartInfo CreateStartInfo() {
            return new ProcessStartInfo {
                FileName = EsentutlExe,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
        }

        /// <summary>
        /// Output is read asynchronously line by line through DataReceived, so a full pipe cannot
        /// block the child. The parameterless WaitForExit has no timeout, so the call blocks until
        /// the tool ends. The exit code is returned as is, and callers treat 0 as success.
        /// </summary>
        private int RunProcess(ProcessStartInfo startInfo) {
            using (var process = new Process()) {
                _lazyLoader.EnsureExecuted();
                process.StartInfo = startInfo;
                process.OutputDataReceived += DataReceived;
                process.ErrorDataReceived += DataReceived;

                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                process.WaitForExit();

                return process.ExitCode;
            }
        }

        private void CheckAndKillEsentUtl() {
            // GetProcessesByName takes the name without ".exe", which is why the separate Esentutl
            // constant exists.
            var allRunningEsentutls = Process.GetProcessesByName(Esentutl);
            if (allRunningEsentutls.Length == 0) {
                return;
            }

            // The waits run as parallel tasks, so several stray processes cost about one timeout
            // in total rather than one per process.
            Task.WaitAll(allRunningEsentutls.Select(WaitForExitOrKillProcess).ToArray());
        }

        private Task WaitForExitOrKillProcess(Process process) {
            return Task.Factory.StartNew(() => {
                if (!process.WaitForExit(WaitForRunningEsentutl)) {
                    process.Kill();
                }
            });
        }
    }
}
