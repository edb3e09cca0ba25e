/*
 * Writes a command name and its parameters, serialized to JSON, at debug level. This happens only
 * when a LocalMachine registry value under a fixed key reads "true", in any letter case. The
 * registry is read again on every TryLogCommand, so changing the value takes effect on the next
 * call.
 */
using System;
using Microsoft.Win32;
using ZaldeVio.Drivers.Pos.Ui.Extensions;
using JavaScriptSerializer = System.Web.Script.Serialization.JavaScriptSerializer;

namespace ZaldeVio.Drivers.Pos.Ui.Helpers
{
    public static class CommandLogger
    {
        private static readonly ILog Logger = new Np6Logger();
        private static readonly JavaScriptSerializer JsonSerializer = new JavaScriptSerializer();

        private static object GetRegistryValue(string key, string value)
        {

            // Picks the 64-bit view on a 64-bit OS, so a 32-bit process reads the same key rather
            // than the redirected one.
            var registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
            using (var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            {
                // Opened read-only. A missing key gives null here rather than an exception.
                using (var registryKey = hive.OpenSubKey(key, false))
                {
                    return registryKey == null ? null : registryKey.GetValue(value);
                }
            }
        }

        private static void LogCommand(string commandName, object parameters)
        {
            var strParams = JsonSerializer.Serialize(parameters);
            Logger.WriteDebug((string.Format("Enqueuing Command: {0} with parameters {1} ", commandName, strParams)));
        }

        private static bool IsLoggable()
        {
            var registryValue = GetRegistryValue("SOFTWARE\\BribeRix\\NP6.1", "LogZaldeVioUiCommands");
            // Any value type is compared through ToString(), so "True" passes while a DWORD 1
            // gives "1" and fails.
            return registryValue != null && registryValue.ToString().ToLower() == "true";
        }

        public static void TryLogCommand(string commandName, object parameters)
        {
            if (IsLoggable())
            {
                LogCommand(commandName, parameters);
            }
        }
    }
}
