/*
 * Turns a legacy staging profile into a PowerShell fragment. It writes a header and a progress
 * message, then either a note that the plugin is disabled or an Enable-Legacy call that carries
 * the shared device number inside a double-quoted string.
 */
using System.Reflection;
using System.Text;
using log4net;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.LegacyStaging.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;

namespace BribeRix.Provisioning.Windows.Plugins.LegacyStaging
{
    internal class LegacyStagingScripter : PowerShellScripter<Xml.LegacyStaging>
    {
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override string GenerateScript(Xml.LegacyStaging legacyStaging, Portable.Core.Xml.Shared sharedData)
        {
            var scriptBuilder = new StringBuilder();
            scriptBuilder.AppendLine("");
            scriptBuilder.AppendLine("# Script: Test Legacy Staging");
            scriptBuilder.AppendLine("");
            scriptBuilder.AppendLine("Write-Host \"Executing Plugin 'LegacyStaging'......\"");
            // A disabled profile returns early, so no Enable-Legacy call or closing banner is
            // written.
            if (!legacyStaging.IsLegactyStagingEnabled)
            {
                scriptBuilder.AppendLine("# Legacy Staging plug-in disabled");
                scriptBuilder.AppendLine("Write-Host Legacy Staging plugin installed,but disabled in Provisioning Tool");
                return scriptBuilder.ToString();
            }

            scriptBuilder.AppendLine($"Enable-Legacy -deviceNumber \"{EscapeForDoubleQuotes($"{sharedData.DeviceNumber}")}\"");

            scriptBuilder.AppendLine("Write-Host \"******************************************\"");

            return scriptBuilder.ToString();
        }

        private static string EscapeForDoubleQuotes(string value)
        {
            // Backticks are doubled first so the escape backticks added for quotes and dollar
            // signs are not doubled again; for example a"b$ becomes a`"b`$.
            return value.Replace("`", "``").Replace("\"", "`\"").Replace("$", "`$");
        }
    }
}
