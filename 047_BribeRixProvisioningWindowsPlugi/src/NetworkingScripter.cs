/*
 * Builds the PowerShell text for the networking profile: a header, one Set-IP call per named NIC
 * and a closing banner line. Every profile value passes through EscapeForScript before it is
 * placed inside double-quoted arguments, so it stays literal text in the generated script.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using log4net;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Plugins.Networking.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Networking
{
    public class NetworkingScripter : PowerShellScripter<Networking.Xml.Networking>
    {
        private ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly object _fileLock = new object();

       
        protected override string GenerateScript(Xml.Networking networking, Portable.Core.Xml.Shared sharedData)
        {
            StringBuilder scriptContents = new StringBuilder();
            scriptContents.AppendLine("");
            scriptContents.AppendLine("# Script: Networking");
            scriptContents.AppendLine("");

            scriptContents.AppendLine("Write-Host \"Executing Plugin 'Networking'......\"");

            // The critical flag applies to the whole plugin, not to each NIC: it becomes $true on
            // every line when the shared critical-plugin list contains Networking.
            string critical = "$false";
            if (Shared.Util.StoreControllerUtility.pluginCritical.Contains("Networking"))
            {
                critical = "$true";
            }

            // NICs without a name are skipped entirely.
            foreach (Nic nic in networking.Nics.Where(nic => nic.NicName != null))
            {
                string[] addresses = { nic.DnsPrimary, nic.DnsSecondary, nic.DnsTertiary };
                string dnsAddresses = string.Join(",", addresses.Where(address => !string.IsNullOrWhiteSpace(address)));

                // The -dnsSuffix argument is left out when the suffix is blank, and DHCP is passed
                // as 1 or 0.
                scriptContents.AppendLine(string.Format("Set-IP -ipAddress \"{0}\" -defaultGateway \"{1}\" -dnsAddresses \"{2}\" -networkSubnet \"{3}\" {4} -nicName \"{5}\" -enableDHCP {6} -isCritical {7} -storeIP \"{8}\"",
                                EscapeForScript(nic.IpAddress), EscapeForScript(nic.DefaultGateway), EscapeForScript(dnsAddresses), EscapeForScript(nic.NetworkSubnet), string.IsNullOrWhiteSpace(nic.DnsSuffix) ? string.Empty : string.Format("-dnsSuffix \"{0}\"", EscapeForScript(nic.DnsSuffix)), EscapeForScript(nic.NicName), nic.UseDhcp ? 1:0, critical, EscapeForScript(sharedData.StoreControllerIp)));

            }
            scriptContents.AppendLine("Write-Host \"******************************************\"");

            return scriptContents.ToString();
        }

        private static string EscapeForScript(string value)
        {
            // Null or empty input is returned unchanged, and string.Format then renders a null as
            // empty text.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Backticks are doubled first so the escape backticks added afterwards are not doubled
            // again; for example a"b$ becomes a`"b`$, and straight and typographic double quotes
            // are all escaped.
            return value.Replace("`", "``")
                        .Replace("\"", "`\"")
                        .Replace("\u201C", "`\u201C")
                        .Replace("\u201D", "`\u201D")
                        .Replace("\u201E", "`\u201E")
                        .Replace("$", "`$");
        }
    }
}
