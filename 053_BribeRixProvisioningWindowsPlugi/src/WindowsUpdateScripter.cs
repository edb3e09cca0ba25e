/*
 * Turns a WindowsUpdate profile into a PowerShell fragment. It writes a banner, imports the
 * PSWindowsUpdate module from the working directory, and sets automatic updates, then adds an
 * optional proxy command and a Get-WUInstall line chosen from the install flags. isCritical is
 * passed to both setting commands.
 */
using System.Text;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml;
using System;

namespace BribeRix.Provisioning.Windows.Plugins.WindowsUpdate
{
    public class WindowsUpdateScripter : PowerShellScripter<Xml.WindowsUpdate>
    {
        protected override string GenerateScript(Xml.WindowsUpdate windowsUpdate, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("");
            sb.AppendLine("# Script: Windows Update");
            sb.AppendLine("");
            sb.AppendLine("Write-Host \"Executing Plugin 'WindowsUpdate'......\"");
            // Becomes "$true" only when this plugin's display name appears in
            // StoreControllerUtility.pluginCritical.
            String isCritical = "$false";

            if (StoreControllerUtility.pluginCritical.Contains("Windows update"))
            {
                isCritical = "$true";
            }

            //Need to set the path of the PowerShell Windows Update Module on a cient system.
            sb.AppendLine("Import-Module \"" + CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Scripts\\Windows\\PSWindowsUpdate\\PSWindowsUpdate.psm1\"");

            sb.AppendLine("");
            //Apply settings
            sb.AppendLine(String.Format("Set-AutomaticUpdates -enable {0} -isCritical {1}", (windowsUpdate.EnableAutoUpdate ? 1 : 0), isCritical));
            // The proxy goes inside a single-quoted PowerShell string. The ASCII apostrophe and
            // the four Unicode single-quote marks, which PowerShell also treats as quotes, are
            // doubled, so O'Hare becomes 'O''Hare'.
            if(windowsUpdate.WindowsHttpProxy != String.Empty)
                sb.AppendLine(String.Format("Set-WinHTTPProxyServer -proxyServer '{0}' -isCritical {1}", (windowsUpdate.WindowsHttpProxy ?? String.Empty).Replace("'", "''").Replace("\u2018", "\u2018\u2018").Replace("\u2019", "\u2019\u2019").Replace("\u201A", "\u201A\u201A").Replace("\u201B", "\u201B\u201B"), isCritical));

            // InstallAllUpdates takes priority, so the three specific flags are ignored when it is
            // set.
            if (windowsUpdate.InstallAllUpdates)
            {
                sb.AppendLine("Get-WUInstall -AcceptAll");
            }
            else if(windowsUpdate.InstallRecommendedUpdates ||
                windowsUpdate.InstallSoftwareUpdates ||
                windowsUpdate.InstallDriverUpdates)
            {
                // If no filter switch is appended, the command falls back to -AcceptAll. For
                // example, recommended, software and driver all true gives "Get-WUInstall
                // -AcceptAll". Recommended and software true with driver false gives
                // "Get-WUInstall -UpdateType 'Software' ".
                Boolean switchesAdded = false;

                sb.Append("Get-WUInstall ");

                // Leaving recommended updates off limits installation to auto-selected updates.
                if (!windowsUpdate.InstallRecommendedUpdates)
                {
                    sb.Append("-AutoSelectOnly ");
                    switchesAdded = true;
                }

                // An -UpdateType filter is added only when exactly one of software or driver is
                // chosen. Choosing both adds no type filter.
                if (!windowsUpdate.InstallDriverUpdates && windowsUpdate.InstallSoftwareUpdates)
                {
                    sb.Append("-UpdateType 'Software' ");
                    switchesAdded = true;
                }

                if (windowsUpdate.InstallDriverUpdates && !windowsUpdate.InstallSoftwareUpdates)
                {
                    sb.Append("-UpdateType 'Driver' ");
                    switchesAdded = true;
                }

                if (!switchesAdded)
                {
                    sb.Append("-AcceptAll"); 
                }
                // Ends the Get-WUInstall line, which was built with Append.
                sb.AppendLine("");
            }
            sb.AppendLine("");
            sb.AppendLine("Write-Host \"******************************************\"");

            return sb.ToString();
        }
    }
}
