/*
 * Builds PowerShell text from a Wireless profile: a header line, then one of three bodies, then a
 * footer line. The body is a Connect-WirelessPreSharedKey call when connecting is on and both name
 * and key are non-blank, a warning when either is blank, or a skip message when connecting is off.
 * Values placed inside double-quoted arguments are escaped first so embedded quotes or $ cannot
 * end the string or expand variables.
 */
using System.Text;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.Wireless
{
    public class WirelessScripter : PowerShellScripter<Xml.Wireless>
    {
        protected override string GenerateScript(Xml.Wireless wireless, Portable.Core.Xml.Shared sharedData)
        {
            var builder = new StringBuilder();

            builder.AppendLine("Write-Host \"Executing Plugin 'Wireless'......\"");

            string pluginCritical = "$false";
            // Becomes the bare PowerShell literal $true when the shared critical-plugin list
            // contains "Wireless"; otherwise it stays $false.
            if (StoreControllerUtility.pluginCritical.Contains("Wireless"))
            {
                pluginCritical = "$true";
            }
            if (wireless.ConnectToWireless)
            {
                if (!string.IsNullOrWhiteSpace(wireless.WirelessNetworkName) && !string.IsNullOrWhiteSpace(wireless.WirelessNetworkKey))
                {
                    string encryption = wireless.Encryption;
                    if (!string.IsNullOrWhiteSpace(encryption))
                    {
                        // Maps the dropdown value to a cipher: only "WPA2-Personal" becomes AES,
                        // every other non-blank value becomes TKIP. The profile keeps its value.
                        if (encryption == "WPA2-Personal")
                        {
                            encryption = "AES";
                        }
                        else
                        {
                            encryption = "TKIP";
                        }
                    }

                    // Only a key typed in this session is encrypted here. A key read back from XML
                    // was encrypted by WirelessSerializer when it was saved, so it passes through
                    // as stored.
                    string pw = wireless.WirelessNetworkKeyChanged ? EncryptionUtility.Encrypt(wireless.WirelessNetworkKey) : wireless.WirelessNetworkKey;

                    // A blank encryption defaults to AES. Hidden is passed as the quoted string
                    // "true" or "false", while isCritical is unquoted. For example, encryption
                    // "WPA-Personal" produces -encryption "TKIP".
                    builder.AppendLine(string.Format("Connect-WirelessPreSharedKey -ssid \"{0}\" -key \"{1}\" -encryption \"{2}\" -hidden \"{3}\" -isCritical {4}",
                        EscapeForPowerShell(wireless.WirelessNetworkName),
                        EscapeForPowerShell(pw),
                        string.IsNullOrWhiteSpace(encryption) ? "AES" : encryption,
                        wireless.HiddenNetwork ? "true" : "false", pluginCritical));
                }
                else
                {
                    builder.AppendLine("Write-Warning \"WirelessNetworkName access point parameters not supplied; no wireless network will be connected. Please verify the wireless settings on the 'Network' tab.\";");
                }
            }
            else
            {
                builder.AppendLine("Write-Output \"Skipping wireless network connection (re-enable on 'Network' tab if desired).\";");
            }

            builder.AppendLine("Write-Host \"******************************************\"");

            return builder.ToString();
        }

        /// <summary>
        /// Uses the PowerShell backtick escape, with the backtick itself escaped first; otherwise
        /// the backticks added for quotes and $ would be doubled. Curly quotes are escaped too
        /// because PowerShell treats them as double quotes. For example, a"b$c becomes a`"b`$c.
        /// </summary>
        private static string EscapeForPowerShell(string value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Replace("`", "``")
                .Replace("\"", "`\"")
                .Replace("\u201C", "`\u201C")
                .Replace("\u201D", "`\u201D")
                .Replace("\u201E", "`\u201E")
                .Replace("$", "`$");
        }
    }
}
