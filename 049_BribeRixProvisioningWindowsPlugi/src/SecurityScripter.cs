/*
 * Turns an Xml.Security profile into a PowerShell fragment of Set-RemoteDesktop, Set-Firewall,
 * Set-RemoteManagement and Set-UAC calls, each passed 1 or 0 from a profile flag along with a
 * shared -isCritical switch. That switch is $true only when "Security" is found in
 * StoreControllerUtility.pluginCritical. The firewall is always enabled before the
 * remote-management call and is switched off afterwards only when the profile disables it.
 */
using System;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.Security.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;
using System.Text;

namespace BribeRix.Provisioning.Windows.Plugins.Security
{
    public class SecurityScripter : PowerShellScripter<Xml.Security>
    {
        protected override String GenerateScript(Xml.Security security, Portable.Core.Xml.Shared sharedData)
        {
            var output = new StringBuilder();
            output.AppendLine("");
            output.AppendLine("# Script: Security");
            output.AppendLine("");

            #region Critical Enabled Check
            string isCritical = "$false";
            bool criticalEnabled;
            // The lookup uses the literal plugin name, so it must match what was stored in
            // pluginCritical.
            criticalEnabled = StoreControllerUtility.pluginCritical.Contains("Security");
            if (criticalEnabled) isCritical = "$true";
            #endregion

            output.AppendLine("Write-Host \"Executing Plugin 'Security'......\"");

            // With remote desktop enabled and the plugin critical, this emits "Set-RemoteDesktop
            // -enable 1 -isCritical $true".
            output.AppendLine(String.Format("Set-RemoteDesktop -enable {0} -isCritical {1}", (security.IsRemoteDesktopEnabled ? 1 : 0), isCritical));

            output.AppendLine("Write-Host \"Turning on firewall for WinRM setup...\"");
            // This runs regardless of the profile's firewall flag, so the remote-management step
            // always executes with the firewall on.
            output.AppendLine(String.Format("Set-Firewall -enable 1 -isCritical {0}", isCritical));

            output.AppendLine(String.Format("Set-RemoteManagement -enable {0} -allowNonLocalSubnet {1} -isCritical {2}", (security.IsRemoteManagementEnabled ? 1 : 0), (security.EnableRemoteManagementFromNonLocalSubnet ? 1 : 0), isCritical));

            // The firewall flag only decides whether to undo the earlier enable; when it is true
            // nothing more is emitted besides the message.
            if (!security.IsFirewallEnabled)
            {
                output.AppendLine("Write-Host \"Turning firewall back off...\"");
                output.AppendLine(String.Format("Set-Firewall -enable 0 -isCritical {0}", isCritical));
            }
            else
            {
                output.AppendLine("Write-Host \"Leaving firewall enabled.\"");
            }

            // The profile's EnableLua flag drives the -enable argument of Set-UAC.
            output.AppendLine(String.Format("Set-UAC -enable {0} -isCritical {1}", (security.EnableLua ? 1 : 0), isCritical));

            output.AppendLine("Write-Host \"******************************************\"");

            return output.ToString();
        }
    }
}
