/*
 * Works out the current application's executable file name from the process name and caches it in
 * a static field after first use.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public static class Processes
    {
        private static string _currentApplicationName;
        /// <summary>
        /// The cache is not locked; concurrent first reads may compute it twice but get the same
        /// value.
        /// </summary>
        public static string CurrentZaldeVioApplicationName => _currentApplicationName ?? (_currentApplicationName = GetCurrentZaldeVioApplicationName());

        private static string GetCurrentZaldeVioApplicationName()
        {
            var currentProcessName = Process.GetCurrentProcess().ProcessName;
            var knownApps = new[]
            {
                "ZaldeVio.App",
                "ZaldeVio.Console",
                "ZaldeVio.Service"
            };

            // Case-insensitive prefix match against the known names; no match falls back to the
            // first name.
            var app = knownApps.FirstOrDefault(name => currentProcessName.StartsWith(name, StringComparison.InvariantCultureIgnoreCase));

            return (app ?? knownApps.First()) + ".exe";
        }
    }
}
