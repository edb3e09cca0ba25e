/*
 * Turns a saved Applications profile into a PowerShell script fragment that installs the chosen
 * installers. GenerateScript resolves the primary and backup directories through
 * ApplicationsViewModel and blocks on the search for installers there. It marks each found
 * installer that is also in the saved list as selected and gives it the saved order. It then emits
 * a Write-Error for each saved entry that was not found, followed by one Run-Installer line per
 * selected installer in order. Every value placed inside quotes goes through
 * EscapePowerShellString, and whether the plugin is critical is read from
 * StoreControllerUtility.pluginCritical.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using log4net;
using BribeRix.Provisioning.Windows.Plugins.Applications.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.Applications.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.Applications
{
    public class ApplicationsScripter : PowerShellScripter<Xml.Applications>
    {
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override string GenerateScript(Xml.Applications applications, Portable.Core.Xml.Shared sharedData)
        {
            // Statement strings
            const string runInstallerFormatString = "Run-Installer -filename \"{0}\" -username \"{1}\" -password \"{2}\" -isCritical {3}";

            var sb = new StringBuilder();

            // Script initialization
            sb.AppendLine("");
            sb.AppendLine("# Script: Applications");
            sb.AppendLine("");
            sb.AppendLine("Write-Host \"Executing Plugin 'Applications'......\"");

            // If "Applications" is a critical plugin.
            var isCriticalInstaller = "$false";

            // The flag is a PowerShell literal, $true or $false, and is inserted unquoted as the
            // -isCritical argument of every Run-Installer line.
            if (StoreControllerUtility.pluginCritical.Contains("Applications"))
            {
                isCriticalInstaller = "$true";
            }

            _log.InfoFormat("Scripting applications tab. Primary directory: '{0}', backup directory: '{1}'.",
                applications.Directories.Primary, applications.Directories.Backup);

            // Resolve installer directories
            var primaryDirectory = ApplicationsViewModel.ResolvePath(applications.Directories.Primary, sharedData);
            var backupDirectory = ApplicationsViewModel.ResolvePath(applications.Directories.Backup, sharedData);

            _log.InfoFormat("Primary directory resolves to: '{0}', backup directory resolves to: '{1}'.", 
                primaryDirectory, backupDirectory);

            // Resolve credentials
            var primaryCredentials = ApplicationsViewModel.GetCredentials(applications.PrimaryCredentials);
            var backupCredentials = ApplicationsViewModel.GetCredentials(applications.BackupCredentials);

            // Fetch list of applications to install
            sb.AppendLine(string.Format("Write-Host \"Searching for applications. Primary directory: '{0}', backup directory: '{1}'\"", EscapePowerShellString(primaryDirectory), EscapePowerShellString(backupDirectory)));
            // Result blocks until the asynchronous search completes, because the script text is
            // built synchronously.
            var appsToInstall = ApplicationsViewModel.GetAvailableApplications(primaryDirectory, backupDirectory,
                primaryCredentials, backupCredentials).Result;

            // Check for the no application case, prints message on Host console for developer.
            if (!appsToInstall.Any())
            {
                sb.AppendLine("Write-Host \"No applications were found to install.\"");
            }

            // Synchronize ShouldInstall property between available and saved applications
            foreach (var app in appsToInstall)
            {
                // Matching is by file name only, so an installer found in either directory takes
                // the saved entry's Order; for example, a saved entry with Order 3 sorts after
                // entries with Order 1 and 2.
                var savedApp = applications.Apps.FirstOrDefault(a => a.Filename == app.Filename);

                if (savedApp != null)
                {
                    app.Order = savedApp.Order;
                    app.ShouldInstall = true;
                }
            }

            _log.InfoFormat("Available apps: " + Environment.NewLine + string.Join(Environment.NewLine, appsToInstall.Select(a => a.Path)));

            // Order the applications, which have installflag checked to true, as they will be installed.
            var appsToInstallOrder = appsToInstall.Where(a => a.ShouldInstall).OrderBy(a => a.Order);

            // Fetch list of applications, which are not found in the backup and primary path.
            var missingInstallerApps = applications.Apps.Where(a => !appsToInstallOrder.Any(app => app.Filename == a.Filename));
            // The query is lazy and is evaluated here. A saved entry is reported missing when no
            // selected available installer has its file name, and when the plugin is critical a
            // PromptCriticalPluginError line follows each such error.
            foreach (var app in missingInstallerApps)
            {
                sb.AppendLine(string.Format("Write-Error \"Cannot find installer '{0}' in primary or backup directory. This installer will be skipped.\"", EscapePowerShellString(app.Filename)));

                // If this plugin is marked as critical.
                if (StoreControllerUtility.pluginCritical.Contains("Applications"))
                {
                    sb.AppendLine(string.Format("PromptCriticalPluginError"));
                }
            }

            // generating run installer scripts
            _log.InfoFormat("Writing Run-Installer script lines. Store controller IP is '{0}'.", sharedData.StoreControllerIp);
            foreach (var app in appsToInstallOrder)
            {
                // Each installer's own path is passed through ResolvePath with the shared data,
                // the same step that is applied to the two directories.
                var path = ApplicationsViewModel.ResolvePath(app.Path, sharedData);
                _log.InfoFormat("Writing script for '{0}' (path resolves to '{1}').", app.Path, path);
                
                // Only the primary credentials are ever written into the script; when
                // UseCredentialsWithPrimary is false, the username and password arguments are
                // empty strings.
                sb.AppendLine(!applications.UseCredentialsWithPrimary ?
                            string.Format(runInstallerFormatString, EscapePowerShellString(path), string.Empty, string.Empty, isCriticalInstaller) :
                            string.Format(runInstallerFormatString, EscapePowerShellString(path), EscapePowerShellString(applications.PrimaryCredentials.UserName), EscapePowerShellString(applications.PrimaryCredentials.Password), isCriticalInstaller));
            }

            sb.AppendLine("Write-Host \"******************************************\"");

            return sb.ToString();
        }

        // Escapes a value for use inside a double-quoted PowerShell string.
        private static string EscapePowerShellString(string value)
        {
            // Null or empty input is returned as it is, and a null then formats as an empty string
            // in string.Format.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Backticks are doubled first so that the escape backticks added by the later
            // replacements are not doubled again; for example, a"b$c becomes a`"b`$c. The
            // typographic double quotes are escaped too, because PowerShell also treats them as
            // string delimiters.
            return value.Replace("`", "``").Replace("\"", "`\"").Replace("$", "`$")
                .Replace("\u201C", "`\u201C").Replace("\u201D", "`\u201D").Replace("\u201E", "`\u201E");
        }
    }
}
