/*
 * Turns a backup profile into a PowerShell fragment that prints a start banner, calls
 * Schedule-Backup with the profile's settings, and prints a separator line. Boolean arguments are
 * written as the PowerShell literals $true and $false. String settings go through QuoteLiteral, so
 * they reach the command as single-quoted literals. The shared argument is accepted by the
 * override but not read.
 */
using System;
using System.Linq;
using System.Text;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.BackUp.Xml;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.BackUp
{
    public class BackUpScripter : PowerShellScripter<Xml.BackUp>
    {
        protected override string GenerateScript(Xml.BackUp backUp, BribeRix.Provisioning.Portable.Core.Xml.Shared shared)
        {
            StringBuilder psScript = new StringBuilder();

            psScript.AppendLine("");
            psScript.AppendLine("# Script: BackUp");
            psScript.AppendLine("");

            psScript.AppendLine("Write-Host \"Executing Plugin 'Backup'......\"");
            // The critical flag defaults to $false and becomes $true only when
            // StoreControllerUtility.pluginCritical contains "Backup".
            string isCritical = "$false";
            if (StoreControllerUtility.pluginCritical.Contains("Backup"))
            {
                isCritical = "$true";
            }

            string serverbackupfeature = backUp.ServerBackupFeature ? "$true" : "$false";
            // For example, feature on, volume C:, target D:, schedule 02:30 and not critical give:
            // Schedule-Backup -serverBackupFeature $true -systemVolume 'C:' -backupTarget 'D:'
            // -backupSchedule '02:30' -isCritical $false.
            psScript.AppendLine(string.Format("Schedule-Backup -serverBackupFeature {0} -systemVolume {1} -backupTarget {2} -backupSchedule {3} -isCritical {4}", serverbackupfeature, QuoteLiteral(backUp.VolumeName), QuoteLiteral(backUp.BackUpTarget), QuoteLiteral(backUp.BackUpSchedule), isCritical));
            psScript.AppendLine("Write-Host \"******************************************\"");

            return psScript.ToString();
        }

        /// <summary>
        /// Wraps the value in single quotes, because PowerShell treats straight and typographic
        /// single quotes alike as verbatim-string delimiters. A null value becomes ''. For example,
        /// O'Brien becomes 'O''Brien'.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            StringBuilder quoted = new StringBuilder("'");
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B')
                {
                    // The quote character is appended twice, so PowerShell reads the pair as one
                    // literal character instead of the end of the string.
                    quoted.Append(c);
                }
                quoted.Append(c);
            }
            quoted.Append('\'');
            return quoted.ToString();
        }
    }
}
