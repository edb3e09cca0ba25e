/*
 * Builds the PowerShell fragment that joins the machine to an Active Directory domain or a
 * workgroup, using one plugin profile and the shared domain credentials. GenerateScript picks a
 * branch from the profile's UseActiveDirectory flag, checks that the needed values are present,
 * and emits either a Set-ADJoin or Set-Workgroup call or a Write-Error line. Every value placed in
 * the script passes through EscapeForPowerShell so it stays inside its double-quoted argument.
 */
using System.Text;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.ActiveDirectory
{
    public class ActiveDirectoryScripter : PowerShellScripter<ActiveDirectoryWorkgroup>
    {
        #region Methods

        /// <summary>
        /// Turns profile data into a script string.
        /// </summary>
        /// <param name="ad">The active directory profile.</param>
        /// <param name="shared">The shared domain credentials.</param>
        /// <returns>The generated script string.</returns>
        protected override string GenerateScript(ActiveDirectoryWorkgroup ad, BribeRix.Provisioning.Portable.Core.Xml.Shared shared)
        {
            var builder = new StringBuilder();
            builder.AppendLine("");
            builder.AppendLine("# Script: Active Directory / Workgroup");
            builder.AppendLine("");
            builder.AppendLine("Write-Host \"Executing Plugin 'Active Directory'......\"");

            // Held as a PowerShell boolean literal because it is pasted straight into the script
            // text; only the Set-ADJoin line receives it.
            var isCritical = "$false";

            // The plugin counts as critical when the shared critical-plugin list holds its display
            // name, which turns the value into "$true".
            var isPluginCritical =
                StoreControllerUtility.pluginCritical.Contains("Active Directory");

            if (isPluginCritical)
            {
                isCritical = "$true";
            }

            // An empty or null password passes through unchanged, a password already marked
            // encrypted is used as is, and any other password is encrypted here; the editor clears
            // the encrypted flag whenever a new password is typed.
            var encryptedPassword = !string.IsNullOrEmpty(shared.DomainCredentials.Password) ? shared.DomainCredentials.IsPasswordEncrypted ? shared.DomainCredentials.Password : shared.DomainCredentials.Password.Encrypt() : shared.DomainCredentials.Password;

            if (ad.ActiveDirectory.UseActiveDirectory)
            {
                // This check looks at the raw password rather than the encrypted value; if any
                // required value is missing, the script writes an error instead of attempting the
                // join.
                if (!string.IsNullOrEmpty(ad.ActiveDirectory.DomainName) && !string.IsNullOrEmpty(shared.DomainCredentials.UserName) && !string.IsNullOrEmpty(shared.DomainCredentials.Password)) // OU is optional
                {
                    // A blank or whitespace-only OU path drops the -ouPath argument entirely
                    // instead of passing an empty string.
                    builder.AppendLine($"Set-ADJoin -newDomainName \"{EscapeForPowerShell(ad.ActiveDirectory.DomainName)}\" {(string.IsNullOrWhiteSpace(ad.ActiveDirectory.OuPath) ? string.Empty : $"-ouPath \"{EscapeForPowerShell(ad.ActiveDirectory.OuPath)}\"")} -domainUsername \"{EscapeForPowerShell(shared.DomainCredentials.UserName)}\" -password \"{EscapeForPowerShell(encryptedPassword)}\" -isCritical {isCritical}");
                }
                else
                {
                    builder.AppendLine("Write-Error \"Not enough information provided to join Active Directory domain. Make sure domain name, username, and password are all provided and re-run the AD tab.\"");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(ad.Workgroup.Name))
                {
                    // In workgroup mode only the workgroup name is checked; the user name and
                    // password are passed even when empty, and no -isCritical argument is added.
                    builder.AppendLine($"Set-Workgroup -workGroupName \"{EscapeForPowerShell(ad.Workgroup.Name)}\" -domainUsername \"{EscapeForPowerShell(shared.DomainCredentials.UserName)}\" -password \"{EscapeForPowerShell(encryptedPassword)}\"");
                }
                else
                {
                    builder.AppendLine("Write-Error \"Cannot join workgroup: no workgroup name provided.\"");
                }
            }

            builder.AppendLine("Write-Host \"******************************************\"");

            return builder.ToString();
        }

        /// <summary>
        /// Escapes a value so it can be placed inside a double-quoted PowerShell string.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeForPowerShell(string value)
        {
            // Null and empty strings are returned unchanged, so an empty value still yields an
            // empty quoted argument.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Backticks are doubled first so the escape backticks added after this step are not
            // doubled again; for example a$b"c becomes a`$b`"c. Curly double quotes are escaped as
            // well because PowerShell also treats them as string delimiters.
            return value.Replace("`", "``")
                .Replace("$", "`$")
                .Replace("\"", "`\"")
                .Replace("\u201C", "`\u201C")
                .Replace("\u201D", "`\u201D");
        }

        #endregion
    }
}
