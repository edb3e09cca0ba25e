using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZaldeVio.App.Tests
{
    /// <summary>
    /// Runs ZaldeVio.DbServer.exe and ZaldeVio.App.exe under Mono as README starts them, from a copy
    /// of the build output, on free loopback ports. Dispose stops the kernel and ends every process
    /// of the run (restarts included).
    /// </summary>
    sealed class Kernel : IDisposable
    {
        public static readonly string Checkout = FindCheckout();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "zaldevio-app-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();
        public readonly int DatabasePort = FreePort();
        private readonly StringBuilder _output = new StringBuilder();
        private readonly string[] _arguments;
        private Process _process;
        private Process _databaseServer;
        private Process _databaseHolder;

        public Kernel(params string[] extraArguments)
        {
            CopyFolder(Path.Combine(Checkout, "018_ZaldeVioApp", "bin", "Debug"), Folder);
            CopyFolder(Path.Combine(Checkout, "018_ZaldeVioApp", "PosData"), Path.Combine(Folder, "PosData"));
            // README's start, with the folders inside this copy and the port of this run.
            _arguments = new[]
            {
                "-DShowSplash=false", "-DInstanceName=dev1", "-DDataFolder=PosData", "-DOutputFolder=Out",
                "-DDatabaseFolder=Out/Database", "-DDatabaseBackupFolder=Out/DbBackup",
                "-DPluginIsolationStrategy=None", "-DMulticastGroup=127.0.0.1", "-DHttpPort=" + Port,
                "-DExternalDbUrl=http://127.0.0.1:" + DatabasePort + "/"
            }.Concat(extraArguments).ToArray();
        }

        public string BaseUrl => "http://127.0.0.1:" + Port + "/zaldevio/";

        public string Output { get { lock (_output) return _output.ToString(); } }

        public bool HasExited => _process.HasExited;

        /// <summary>All that the run logged: its console output and the log files under Out/.</summary>
        public string Log
        {
            get
            {
                var logs = Directory.Exists(Path.Combine(Folder, "Out"))
                    ? Directory.GetFiles(Path.Combine(Folder, "Out"), "*.log", SearchOption.AllDirectories)
                    : new string[0];
                return Output + string.Concat(logs.Select(ReadShared));
            }
        }

        public Kernel Start()
        {
            var database = Path.Combine(Folder, "Out");
            // As README starts it: the DbServer serves as long as a holder process lives, not the kernel's first process.
            _databaseHolder = Program("sleep", "infinity", Folder);
            _databaseServer = Program("mono", "ZaldeVio.DbServer.exe -DatabasePort=" + DatabasePort + " -DatabaseFolder=" + database + "/Database" +
                                              " -RunDbInMemory=false -Pid=" + _databaseHolder.Id + " -InitializeEvent=DbInit -ShutdownEvent=DbShutdown" +
                                              " -DatabaseMutex=DbMutex -MiniDumpOutput=" + database + " -RavenPluginsDirectory=RavenPlugins", Folder);
            // As in README, the kernel starts once the database server answers.
            var until = DateTime.UtcNow.AddSeconds(60);
            while (!Answers(DatabasePort) && DateTime.UtcNow < until) Thread.Sleep(300);
            _process = Program("mono", "ZaldeVio.App.exe " + string.Join(" ", _arguments), Folder);
            return this;
        }

        private static bool Answers(int port)
        {
            try
            {
                using (var client = new TcpClient()) client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Waits until POST microkernel/Ping answers 200 and, for the first process, until the
        /// kernel has logged that it started (the microkernel service answers before the start ends).
        /// </summary>
        public Kernel WaitUntilUp(int seconds = 90, bool sameProcess = true)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                if (TryPing() && (!sameProcess || Log.Contains("Microkernel has started with success"))) return this;
                if (sameProcess && _process.HasExited) break;
                Thread.Sleep(500);
            }
            throw new TimeoutException("The kernel did not answer Ping.\n" + Log);
        }

        public bool WaitUntilDown(int seconds = 60)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                if (!TryPing()) return true;
                Thread.Sleep(500);
            }
            return false;
        }

        public bool TryPing()
        {
            try
            {
                return Send("POST", "microkernel/Ping", null).Key == HttpStatusCode.OK;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public KeyValuePair<HttpStatusCode, string> Send(string method, string path, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            request.Method = method;
            request.Timeout = 20000;
            request.Proxy = null;
            if (!string.IsNullOrEmpty(body))
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (var stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
            }
            else if (method == "POST")
            {
                // An empty body goes as text, as the CLI sends it.
                request.ContentType = "text/plain; charset=utf-8";
                request.ContentLength = 0;
            }
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return new KeyValuePair<HttpStatusCode, string>(response.StatusCode, new StreamReader(response.GetResponseStream()).ReadToEnd());
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                using (var response = (HttpWebResponse)e.Response)
                    return new KeyValuePair<HttpStatusCode, string>(response.StatusCode, new StreamReader(response.GetResponseStream()).ReadToEnd());
            }
        }

        /// <summary>Runs the CLI as README starts it and gives its exit code.</summary>
        public static int Cli(params string[] arguments)
        {
            var cli = Path.Combine(Checkout, "069_ZaldeVioCli", "bin", "Debug", "ZaldeVio.Cli.exe");
            using (var process = Program("mono", "\"" + cli + "\" " + string.Join(" ", arguments), Path.GetTempPath(), null))
            {
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    throw new TimeoutException("ZaldeVio.Cli " + string.Join(" ", arguments));
                }
                return process.ExitCode;
            }
        }

        public void Dispose()
        {
            if (_process != null && !_process.HasExited && TryPing())
            {
                try { Send("POST", "microkernel/Stop", null); } catch (WebException) { }
                _process.WaitForExit(20000);
            }
            // The run's own process, and any that a restart started (they carry this run's port).
            foreach (var pid in ProcessesOfThisRun())
            {
                try { Process.GetProcessById(pid).Kill(); } catch (Exception) { }
            }
            foreach (var process in new[] { _process, _databaseHolder, _databaseServer }.Where(p => p != null))
            {
                try { if (!process.HasExited) process.Kill(); } catch (Exception) { }
            }
            try { Directory.Delete(Folder, true); } catch (Exception) { }
        }

        private IEnumerable<int> ProcessesOfThisRun()
        {
            var mark = "-DHttpPort=" + Port;
            foreach (var dir in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(dir), out pid)) continue;
                string commandLine;
                try { commandLine = File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' '); } catch (Exception) { continue; }
                if (commandLine.Contains(mark) && commandLine.Contains("ZaldeVio.App.exe")) yield return pid;
            }
        }

        private Process Program(string file, string arguments, string folder)
        {
            return Program(file, arguments, folder, _output);
        }

        private static Process Program(string file, string arguments, string folder, StringBuilder output)
        {
            var info = new ProcessStartInfo(file, arguments)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true
            };
            var process = new Process { StartInfo = info };
            DataReceivedEventHandler append = (s, e) => { if (output != null && e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.OutputDataReceived += append;
            process.ErrorDataReceived += append;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return new StreamReader(stream).ReadToEnd();
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        private static string FindCheckout()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (folder != null && !Directory.Exists(Path.Combine(folder.FullName, "018_ZaldeVioApp")))
                folder = folder.Parent;
            return folder?.FullName ?? throw new DirectoryNotFoundException("checkout");
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
