using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace StoreTools.Tests
{
    /// <summary>
    /// A fresh work folder per test, and helpers to run the built programs under Mono inside it.
    /// </summary>
    internal static class TestDir
    {
        public static string Create(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "storetools-" + name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Built(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        public static Process Start(string program, string arguments, string workDir)
        {
            var info = new ProcessStartInfo(program, arguments)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            Process process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        public static void Stop(Process process)
        {
            try
            {
                if (!process.HasExited)
                    process.Kill();
                process.WaitForExit(10000);
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Reads a file that a program may be writing at the same time, without locking it out.
        /// </summary>
        public static string ReadShared(string path)
        {
            if (!File.Exists(path))
                return "";
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Polls until the condition holds or the timeout passes; returns the last result.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                try
                {
                    if (condition())
                        return true;
                }
                catch (IOException) { }
                catch (System.Net.Sockets.SocketException) { }
                Thread.Sleep(200);
            }
            return condition();
        }
    }
}
