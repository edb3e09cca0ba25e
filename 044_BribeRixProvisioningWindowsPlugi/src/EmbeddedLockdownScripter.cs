/*
 * Builds the PowerShell fragment for this plugin: a header, a progress message, a call to
 * Run-PreCheckLockDown and a closing separator. The call gets the working directory and a critical
 * flag. The flag is a PowerShell boolean literal, chosen by whether
 * StoreControllerUtility.pluginCritical contains this plugin's name.
 */
using System.Text;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown
{
    public class EmbeddedLockdownScripter : PowerShellScripter<Xml.EmbeddedLockdown>
    {        
        /// <summary>
        /// Read on each access, so the script holds the working directory at the time it is
        /// generated.
        /// </summary>
        private static string ApplicationRootPath
        {
            get { return CurrentWorkingDirectoryUtility.GetWorkingDirectory();}
        }        

        protected override string GenerateScript(Xml.EmbeddedLockdown embeddedLockdown, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            var builder = new StringBuilder();

            builder.AppendLine("");
            builder.AppendLine("# Script: Embedded Lockdown");
            builder.AppendLine("");

            builder.AppendLine("Write-Host \"Executing Plugin 'EmbeddedLockdown'......\"");

            // Check if plugin is Critical
            var isCritical = "$false";
            // Matches the exact string EmbeddedLockdown. If the list holds it, the emitted line
            // ends in -isCritical $true; otherwise it ends in $false.
            if (StoreControllerUtility.pluginCritical.Contains("EmbeddedLockdown")){
                isCritical = "$true";
            }

            // The path is quoted so spaces survive. The flag goes in unquoted so PowerShell reads
            // it as its $true or $false variable.
            builder.AppendLine(string.Format("Run-PreCheckLockDown -applicationPath \"{0}\" -isCritical {1}", ApplicationRootPath, isCritical));
            builder.AppendLine("Write-Host \"******************************************\"");

            return builder.ToString();
        }
    }
}
