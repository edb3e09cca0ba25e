using System;
using System.Diagnostics;
using System.IO;

namespace Tools.Tests
{
    static class Mono
    {
        /// <summary>Runs an exe of the build output as its users do, `mono NAME.exe ARGS`, and returns its exit code.</summary>
        public static int Run(string exe, params string[] args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(psi))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
