/*
 * Drives provisioning across an ordered list of plugins and handles the reboots between them.
 * RunProvision makes three passes: confirming plugins may cancel up front, then provisionable
 * plugins at or after the starting position run, then every post-provisioner runs regardless of
 * position. When a plugin asks for a reboot mid-run, the next position is registered for restart,
 * autologon is set on a store controller, and a forced restart is issued, returning
 * RestartPending. Deferred reboots happen only at the end and only when no error was recorded.
 * Critical plugin failures stop the run; non-critical ones only mark it as errored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using Xml = BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using log4net;
using System.Reflection;
using Microsoft.Win32;
using System.IO.Compression;
using System.ComponentModel.Design;
using System.Windows;
using System.Xml;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Windows.Documents;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class ProvisioningUtility
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the last IfStoreController answer; it is overwritten just before each decision
        /// about autologon.
        /// </summary>
        private static bool isSC = false;
        /// <summary>
        /// RestartPending is returned only when a restart was issued with a resume registered.
        /// Every other outcome, including failures and a final reboot, reports Done.
        /// </summary>
        public enum ProvisioningStatus
        {
            RestartPending,
            Done
        }

        /// <summary>
        /// Provisions the specified XML file.
        /// </summary>
        public static Result<ProvisioningStatus> RunProvisionSilent(List<PluginViewModel> plugins, Xml.Shared shared, int orderNumber)
        {
            // Forwards with silent set and a SilentProgressProvider as the progress sink;
            // orderNumber becomes the starting position.
            return RunProvision(plugins, orderNumber, shared, true, new SilentProgressProvider());
        }

        /// <summary>
        /// Provisions the specified XML file.
        /// </summary>
        public static Result<ProvisioningStatus> RunProvision(List<PluginViewModel> plugins, int startingOrderNumber, Xml.Shared shared, bool silent, IProgressProvider progressProvider)
        {
            try
            {
                var encounteredProvisionError = false;  // this will be true if any plugin has returned false from provision
                _log.InfoFormat("Starting provisioning (from position {0}).", startingOrderNumber);

                // The confirmation pass covers every plugin whatever its position, so the question
                // is asked again after a resume. A false answer cancels before anything is
                // provisioned, while an exception only marks the run as errored.
                foreach (var plugin in plugins.Where(p => p.Plugin.GetProvisioner() is IProvisionConfirm))
                {
                    try
                    {
                        var confirmProvisioner = plugin.Plugin.GetProvisioner() as IProvisionConfirm;
                        if (confirmProvisioner != null && !confirmProvisioner.ConfirmProvisioning(plugin.Profile))
                        {
                            return new Result<ProvisioningStatus>()
                            {
                                Success = false,
                                ErrorMessage = string.Format("Provisioning was cancelled by the user."),
                                Data = ProvisioningStatus.Done
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.ErrorFormat("Exception provisioning check plugin '{0}': {1}", plugin.Name, ex);
                        encounteredProvisionError = true;
                    }
                }


                // This query is deferred, so GetProvisioner is called again each time it is
                // enumerated; here that happens only through Any in the reboot branch.
                var postProvisioningPlugins = plugins.Where(p => p.Plugin.GetProvisioner() is IPostProvisioner);
                // Records that some plugin asked for its reboot to wait until everything else has
                // run.
                var waitToEnd = false;
                foreach (PluginViewModel plugin in plugins)
                {
                    // Critical names are added before the position check, so plugins skipped on
                    // resume are recorded too. A critical plugin that is also a post-provisioner
                    // is added again in the post pass.
                    if (plugin.IsCritical)
                    {
                        StoreControllerUtility.pluginCritical.Add(plugin.Name);   //add the critical plugin failed to post via this
                    }
                    



                    // Example: a reboot after the plugin at position 2 registers 2 + 1, so on
                    // resume startingOrderNumber is 3 and positions 0 to 2 skip their main
                    // provisioning here.
                    if (plugin.Position < startingOrderNumber)
                    {
                        _log.DebugFormat("Skipping main provision of plugin {0} (position {1}).", plugin.Name, plugin.Position);
                        continue;
                    }

                    try
                    {
                        if (plugin.Plugin.CanProvision())
                        {
                            // If CriticalError.flg exists in the working directory, the plugin is
                            // skipped entirely, with no progress section. The check is made per
                            // plugin, so a flag created during the run stops every later plugin.
                            if (!File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\CriticalError.flg"))
                            {
                                progressProvider.AddSection(plugin.Name, plugin.TextIcon);

                                // The running error flag is passed in so a plugin can see that an
                                // earlier one failed.
                                var result = plugin.Plugin.GetProvisioner().Provision(plugin.Profile, shared, encounteredProvisionError, silent, progressProvider);
                                if (!result.Success)
                                {
                                    // For a critical plugin this always ends the run with the
                                    // plugin's own message. For a non-critical one the loop goes
                                    // on with the error flag set.
                                    if (!ShouldContinueProvisioning(result.ErrorMessage, plugin, silent))
                                    {
                                        return new Result<ProvisioningStatus>()
                                        {
                                            Success = result.Success,
                                            ErrorMessage = result.ErrorMessage,
                                            Data = ProvisioningStatus.Done
                                        };
                                    }

                                    // if a plugin returned a failure, keep track of that here so we don't reboot
                                    encounteredProvisionError = true;
                                }

                                // An immediate reboot happens only when the provider asks for one
                                // and has not been told to wait. RebootRequired is cleared so the
                                // next plugin does not trigger the reboot again.
                                if (progressProvider.RebootRequired && !progressProvider.WaitToEnd)
                                {
                                    waitToEnd = false;
                                    progressProvider.RebootRequired = false;

                                    // there are still plugins to be provisioned after this or this is not the last plugin, need to register restart
                                    if (plugins.Last() != plugin || postProvisioningPlugins.Any())
                                    {
                                        // Registers a restart that resumes from the next position
                                        // with the same shared file. If registration fails, the
                                        // reboot is skipped, the error is shown, and the loop
                                        // continues with the next plugin.
                                        var registerResult = RestartManager.Register(shared.Filename, plugin.Position + 1, silent);
                                        if (!registerResult.Success)
                                        {
                                            _log.ErrorFormat(registerResult.ErrorMessage);
                                            progressProvider.AddError(
                                                "Provisioning cannot reboot due to a Windows Restart Manager error. Skipping reboot and continuing with provisioning. You may need to manually reboot afterward and run Provisioning again for all settings to succeed.",
                                                registerResult.ErrorMessage);
                                        }
                                        else
                                        {
                                            // resume.flg marks the working directory as
                                            // mid-provisioning; it is created only when absent, so
                                            // an existing marker is left alone.
                                            if (!File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\resume.flg"))
                                            {
                                                File.Create(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\resume.flg");
                                            }

                                            _log.InfoFormat("Rebooting. Provisioning will resume on restart.");
                                            progressProvider.AddInfo("Rebooting. Provisioning will resume on restart.");
                                            // Autologon is touched only when IfStoreController
                                            // reports a store controller; on other systems the
                                            // restart goes ahead without it.
                                            isSC = IfStoreController(); // checks to see if Store Controller OS
                                            if (isSC == true)   // only sets autologon creds for store Controller OS
                                            {
                                                if (shared.IsAutologon == true)
                                                {
                                                    // The credentials come from this plugin's
                                                    // SharedData, not from the shared argument of the
                                                    // run.
                                                    SetAdminAutoLogon(plugin.SharedData, silent);
                                                }
                                                else if (!silent)
                                                {
                                                    // pop-up message for disabled autologon
                                                    System.Windows.MessageBox.Show("Autologon is disabled, so the system cannot log back in automatically." + Environment.NewLine + Environment.NewLine + "You can Enable Autologon  on the Basic tab.",
                                                        "Rebooting without autologon", MessageBoxButton.OK);
                                                }
                                            }
                                            // The method returns right after the shutdown command,
                                            // so no later plugin starts before the machine goes
                                            // down.
                                            IssueShutdownCommand();
                                            return new Result<ProvisioningStatus>()
                                            {
                                                Success = true,
                                                ErrorMessage = string.Empty,
                                                Data = ProvisioningStatus.RestartPending
                                            };
                                        }
                                    }
                                    else
                                    {
                                        // This was the last plugin and there is nothing left to
                                        // post-provision, so no resume is registered and the run
                                        // reports Done.
                                        progressProvider.AddInfo("Rebooting.");
                                        IssueShutdownCommand();
                                        return new Result<ProvisioningStatus>()
                                        {
                                            Success = true,
                                            ErrorMessage = string.Empty,
                                            Data = ProvisioningStatus.Done
                                        };
                                    }
                                }
                                else if (progressProvider.WaitToEnd)
                                {
                                    // The provider asked to defer, so the reboot waits for the end
                                    // of the run.
                                    waitToEnd = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from a plugin never stops the loop. It only sets the error
                        // flag, which later blocks the automatic reboot.
                        _log.ErrorFormat("Exception provisioning plugin '{0}': {1}", plugin.Name, ex);
                        encounteredProvisionError = true;
                    }
                }




                // Runs for every post-provisioner regardless of startingOrderNumber, but only
                // after the main pass finished without an early return.
                foreach (PluginViewModel plugin in plugins.Where(p => p.Plugin.GetProvisioner() is IPostProvisioner))
                {
                    if (plugin.IsCritical)
                    {
                        StoreControllerUtility.pluginCritical.Add(plugin.Name);   //add the critical plugin failed to post via this
                    }
                    try
                    {
                        var provisioner = plugin.Plugin.GetProvisioner() as IPostProvisioner;
                        if (provisioner != null)
                        {
                            if (!File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\CriticalError.flg"))
                            {
                                progressProvider.AddSection(plugin.Name + " (post)", plugin.TextIcon);

                                // Post-provisioners see whether any earlier pass failed, but they
                                // do not receive the shared data.
                                var result = provisioner.PostProvision(plugin.Profile, encounteredProvisionError, silent, progressProvider);
                                if (!result.Success)
                                {
                                    if (!ShouldContinueProvisioning(result.ErrorMessage, plugin, silent))
                                    {
                                        return new Result<ProvisioningStatus>()
                                        {
                                            Success = result.Success,
                                            ErrorMessage = result.ErrorMessage,
                                            Data = ProvisioningStatus.Done
                                        };
                                    }

                                    // if a plugin returned a failure, keep track of that here so we don't reboot
                                    encounteredProvisionError = true;
                                }

                                if (progressProvider.RebootRequired)
                                {
                                    // when doing a post-provision task, don't reboot immediately, let it run through the rest of the tasks
                                    // then we reboot after all post-tasks are done
                                    waitToEnd = true;
                                    progressProvider.RebootRequired = false;
                                    progressProvider.AddWarning(
                                        "Reboot requested. The reboot will take place after all post-provisioning tasks.");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.ErrorFormat("Exception post-provisioning plugin '{0}': {1}", plugin.Name, ex);
                        encounteredProvisionError = true;
                    }
                }

                // Any recorded error suppresses the deferred reboot, so a run that had failures
                // never restarts the machine at this stage.
                if (encounteredProvisionError)
                {
                    progressProvider.AddWarning("A reboot was requested, but errors were encountered during provisioning. Skipping automatic reboot; please reboot manually if needed.");
                }
                else if (waitToEnd)
                {
                    progressProvider.AddInfo("Rebooting.");
                    IssueShutdownCommand();
                }

                // Success mirrors the error flag, so non-critical failures still produce a failed
                // result even though every plugin ran.
                return new Result<ProvisioningStatus>()
                {
                    Success = !encounteredProvisionError,
                    ErrorMessage = encounteredProvisionError
                        ? "Errors occurred during provisioning. See log for details."
                        : string.Empty,
                    Data = ProvisioningStatus.Done
                };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception provisioning profile: {0}", ex);
                return new Result<ProvisioningStatus>()
                {
                    Success = false,
                    ErrorMessage = string.Format("Errors occurred during provisioning."),
                    Data = ProvisioningStatus.Done
                };
            }
            finally
            {
                // Runs on every exit path, including the early returns for cancellation, critical
                // failure and reboot.
                progressProvider.Done();
            }
        }

        /// <summary>
        /// Set autologon for provisioning admin user
        /// </summary>
        private static void SetAdminAutoLogon(Xml.Shared shared, bool silent)
        {
            try
            {
                // Opening the base key with an explicit view lets a 32-bit process reach the
                // native Winlogon key on a 64-bit system.
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetRegistryView()))
                {

                    using (var key = localKey.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", true))
                    {
                        // If either the password or the user name is empty, autologon is switched
                        // off instead of being configured.
                        if (string.IsNullOrEmpty(shared.AutologonCredentials.Password) || string.IsNullOrEmpty(shared.AutologonCredentials.UserName))
                        {
                            if (key != null)
                            {
                                if (!silent)
                                {
                                    // pop-up message for missing credentials
                                    System.Windows.MessageBox.Show("Credentials for this user are not configured, so the system cannot log back in automatically." + Environment.NewLine + Environment.NewLine + "You can add autologon credentials on the Basic tab.",
                                        "Rebooting without autologon", MessageBoxButton.OK);
                                }

                                // turn off autologon (because we couldn't set it up right)
                                _log.InfoFormat("Turning off autologon since autologon credentials are not configured for this profile.");
                                key.SetValue("AutoAdminLogon", "0", RegistryValueKind.String);
                            }
                        }
                        else
                        {
                            if (key != null)
                            {
                                _log.InfoFormat("Setting autologon user to '{0}'.", shared.AutologonCredentials.UserName);

                                // Check is backslash in username - if yes, the format is user = <domain>\<username>
                                if (shared.AutologonCredentials.UserName.Contains('\\'))
                                {
                                    // Example: SHOP\admin splits into domain SHOP and user admin.
                                    // An empty part on either side, as in \admin, returns before
                                    // anything is written.
                                    string[] split = shared.AutologonCredentials.UserName.Split('\\');
                                    if (String.IsNullOrWhiteSpace(split[0]) || String.IsNullOrWhiteSpace(split[1]))
                                    {
                                        _log.ErrorFormat("Invalid username '{0}'. Autologon will not be set.", shared.AutologonCredentials.UserName);
                                        return;
                                    }

                                    key.SetValue("DefaultDomainName", split[0], RegistryValueKind.String);
                                    key.SetValue("DefaultUserName", split[1], RegistryValueKind.String);
                                }
                                else
                                {
                                    key.SetValue("DefaultUserName", shared.AutologonCredentials.UserName, RegistryValueKind.String);
                                }

                                // AutoAdminLogon is enabled only after the user name values are
                                // written. The password is decrypted through EncryptionUtility
                                // when it is flagged as encrypted, and stored as given otherwise.
                                key.SetValue("AutoAdminLogon", "1", RegistryValueKind.String);
                                string pw = (shared.AutologonCredentials.IsPasswordEncrypted) ? EncryptionUtility.Decrypt(shared.AutologonCredentials.Password) : shared.AutologonCredentials.Password;
                                key.SetValue("DefaultPassword", pw, RegistryValueKind.String);
                            }
                        }

                        key.Close();
                    }

                }
            }
            catch (Exception e)
            {
                // Registry failures are only logged, so the restart still goes ahead without
                // autologon.
                _log.Error("Couldn't channge the autologon user: " + e);
            }
        }

        private static RegistryView GetRegistryView()
        {
            // On a 64-bit OS the 64-bit view is chosen explicitly, so writes land in the native
            // key rather than the redirected one.
            return Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
        }

        private static void IssueShutdownCommand()
        {
			// /f forces running applications to close, /g restarts and then relaunches
			// applications registered for restart, and /t 5 waits five seconds. Process.Start
			// returns without waiting for the shutdown.
			Process.Start("shutdown.exe", "/f /g /t 5");

		}

        private static bool ShouldContinueProvisioning(string errorOrExceptionMessage, PluginViewModel plugin, bool silent)
        {
            // A critical failure always ends the run: every branch below returns false, whether in
            // silent mode or whichever answer the dialog gives. Only non-critical failures
            // continue.
            if (plugin.IsCritical)
            {
                _log.ErrorFormat("Error provisioning critical plugin: {0}.", errorOrExceptionMessage);

                if (silent)
                {
                    _log.Error("Stopping provisioning since this is a critical plugin and the tool is running under automatic mode.");
                    return false;
                }

                else if (CriticalErrorMessageBoxResult())
                {
                    // The static dialog result is reset so the next critical prompt starts from
                    // false.
                    CriticalModal._criticalError = false;
                    _log.Error("A critical plugin reported an error, Provisioning will stop.");

                    return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                _log.ErrorFormat("Error provisioning non-critical plugin: {0}. Continuing.",
                    errorOrExceptionMessage);
                return true;
            }
        }

        private static bool CriticalErrorMessageBoxResult()
        {
            try
            {
                // WPF windows need an STA thread, so the modal runs on its own thread and Join
                // blocks provisioning until it closes. The answer is then read from the static
                // CriticalModal._criticalError.
                Thread t = new Thread(new ThreadStart(AnotherUI));
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                t.Join();
                return CriticalModal._criticalError;
            }
            catch (Exception ex)
            {
                _log.Error("Critical error occurred: " + ex);
                // If the thread cannot run, the method returns whatever the static field already
                // holds.
                return CriticalModal._criticalError;
            }
        }

        public static bool IfStoreController()
        {
            bool isStoreController = false;

            // Reads ProductName from the default registry view and returns true only when it
            // equals the exact product name in the code. A missing key or value yields false.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            if (key != null)
            {
                object objectName = key.GetValue("ProductName");
                if (objectName != null)
                {
                    string productName = objectName.ToString();
                    if (productName == "Windows Server 2016 Standard")
                        isStoreController = true;                   
                }
            }
            return isStoreController;
        }

        private static void AnotherUI()
        {
            // ShowDialog blocks this thread until the modal closes, which is what lets the Join in
            // CriticalErrorMessageBoxResult wait for the answer.
            CriticalModal YesNoBox = new CriticalModal();
            YesNoBox.ShowDialog();
        }
    }
}
