/*
 * Turns a saved script-hook profile into a PowerShell fragment that announces the plugin and then
 * runs the chosen script through Invoke-Expression with the call operator. GenerateScript is the
 * override the PowerShellScripter base class supplies for this. It resolves the configured hook
 * through ReadScriptFile.GetScript, escapes the result and wraps it in a quoted command line.
 */
using System;
using System.Reflection;
using System.Text;
using log4net;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;
using TempModel = BribeRix.Provisioning.Windows.Plugins.MarketHooks.Xml.MarketHooks;

namespace BribeRix.Provisioning.Windows.Plugins.MarketHooks
{
    using Shared = BribeRix.Provisioning.Portable.Core.Xml.Shared;

    public class MarketHooksScripter: PowerShellScripter<TempModel>
    {
        private static string BuildHashTableParameter(string key, string value)
        {
            return $"\"{key}\" = \"{value}\"; ";
        }
        private string updatedScript;
        private ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string BuildDeviceHashTable(Shared shared)
        {
            try
            {
                var deviceHashTable = new[]
                {
                    "@{",
                    BuildHashTableParameter("DeviceType", shared.DeviceType.Code),
                    BuildHashTableParameter("DeviceNumber", shared.DeviceNumber),
                    BuildHashTableParameter("StoreNumber", shared.StoreNumber),
                    BuildHashTableParameter("Market", shared.CountryCode),
                    "}"
                };
                return string.Concat(deviceHashTable);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception building device hash table for market hooks: {0}", ex);
                return @"@{}";
            }
        }

        /// <summary>
        /// Escapes for two quoting layers: backtick, dollar and double quote get a backtick for the
        /// outer double-quoted Invoke-Expression argument, and single quotes are doubled for the
        /// inner single-quoted literal. Example: C:\a'b$c becomes C:\a''b`$c, the outer string
        /// expands to &amp;'C:\a''b$c', and the call operator receives C:\a'b$c.
        /// </summary>
        private static string EscapeForInvokeExpression(string path)
        {
            if (path == null)
                return null;
            // Backticks are doubled first; doing it later would also double the backticks just
            // added in front of $ and the double quote.
            return path.Replace("`", "``").Replace("$", "`$").Replace("\"", "`\"").Replace("'", "''");
        }

        protected override string GenerateScript(TempModel marketHooks, Shared sharedData)
        {
            // A null, empty or whitespace hook yields an empty string, so this step emits no
            // script text at all.
            if (string.IsNullOrWhiteSpace(marketHooks.MarketHook))
                return string.Empty;

            var sb = new StringBuilder();           
            updatedScript = ReadScriptFile.GetScript(marketHooks.MarketHook); 
            sb.AppendLine("");
            sb.AppendLine("# Script: Market hook");
            sb.AppendLine("");
            sb.AppendLine("Write-Host \"Executing Plugin 'MarketHooks'......\"");
            sb.AppendLine($"Invoke-Expression \"{"&'" + EscapeForInvokeExpression(updatedScript) + "'" }\" ");
            sb.AppendLine("");
            sb.AppendLine("Write-Host \"******************************************\"");
            return sb.ToString();
        }
    }
}
