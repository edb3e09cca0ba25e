/*
 * Builds the PowerShell text for user auto-logon provisioning: GenerateScript emits a
 * Remove-AutoLogon line for each user not flagged for auto-logon, and PostScript, the
 * IPostScripter hook, picks one flagged user and emits its Set-AutoLogon line through
 * ScriptAutoLogonUser. Each user name and password placed inside a double-quoted PowerShell string
 * goes through EscapeForPowerShell first. The -isCritical argument is $true only when
 * StoreControllerUtility.pluginCritical contains "Users". Setting auto-logon needs config.ini in
 * the working directory; without it, the process shows a message box and exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Plugins.User.Xml;
using BribeRix.Provisioning.Windows.Shared.Util;
using System.Collections;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.Security.Principal;
using System.DirectoryServices;
using System.Security.Cryptography;
using System.DirectoryServices.AccountManagement;

namespace BribeRix.Provisioning.Windows.Plugins.User
{
    public class UserScripter : PowerShellScripter<BribeRix.Provisioning.Windows.Plugins.User.Xml.Users>, IPostScripter
    {
        public static string _password;

        /**
         * Generates the PowerShell script that removes auto-logon from the users not marked for it.
         */
        protected override string GenerateScript(BribeRix.Provisioning.Windows.Plugins.User.Xml.Users users, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            StringBuilder script = new StringBuilder();

            script.AppendLine("");
            script.AppendLine("# Script: Users");
            script.AppendLine("");

            script.AppendLine("Write-Host \"Executing Plugin 'User'......\"");
            
            // The value is PowerShell literal text that is pasted straight into each generated
            // command, so it must stay "$true" or "$false".
            string IsCritical = "$false";
            if (StoreControllerUtility.pluginCritical.Contains("Users"))
            {
                IsCritical = "$true";
            }

            if (users.UserList.Count(user => user.IsAutoLogon) > 2)
                script.AppendLine(string.Format("Write-Warning \"More than 1 user is set to be Autologon. {0} will be set to Autologon.\"", EscapeForPowerShell(users.UserList.Last(user => user.IsAutoLogon).Name)));

            // Auto-logon users get no command here, because PostScript emits their Set-AutoLogon
            // line.
            foreach (Xml.User user in users.UserList)
            {
                if (!user.IsAutoLogon)
                {
                    script.AppendLine(string.Format("Remove-AutoLogon -username \"{0}\" -isCritical {1}", EscapeForPowerShell(user.Name), IsCritical));
                }
            }

            script.AppendLine("Write-Host \"******************************************\"");

            return script.ToString();
        }

        /// <summary>
        /// Appends one Set-AutoLogon command for the chosen user and may end the process if
        /// config.ini is missing.
        /// </summary>
        private static void ScriptAutoLogonUser(StringBuilder script, Xml.User user)
        {
            string IsCritical = "$false";
            if (StoreControllerUtility.pluginCritical.Contains("Users"))
            {
                IsCritical = "$true";
            }
            
            if (System.IO.File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\config.ini"))
            {
                #region Get Administrator Credentials
                // Only the names Administrator and NewPOS load credentials from the config, and
                // any other name skips both calls.
                if (user.Name == "Administrator")
                {
                    PasswordFromConfig.GetAdminCredentials();
                }
                else if (user.Name == "NewPOS")
                {
                    PasswordFromConfig.GetNewPOSCredentials();
                }
                #endregion
            }
            else
            {
                MessageBox.Show("Please copy config.ini to continue","Missing Config",MessageBoxButton.OK,MessageBoxImage.Hand);
                // Exit code 0 ends the whole process here, so no script is returned.
                Environment.Exit(0);
            }
            // Administrator and NewPOS take PasswordFromConfig._password, which the calls above
            // fill in. Other users take the stored password as is when PasswordChanged is set, and
            // otherwise it is decrypted first.
            var password = user.Name == "Administrator" || user.Name == "NewPOS" ? PasswordFromConfig._password : user.PasswordChanged ? user.Password : EncryptionUtility.Decrypt(user.Password);
            
            var isBasic = "$false";
           
            script.AppendLine(string.Format("Set-AutoLogon -userName \"{0}\" -password \"{1}\" -isBasic {2} -isCritical {3}", EscapeForPowerShell(user.Name), EscapeForPowerShell(password), isBasic, IsCritical));
        }

        private static string EscapeForPowerShell(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Backticks are doubled first so that the backticks added for $ and " are not doubled
            // again. For example, a$b"c becomes a`$b`"c, which PowerShell reads back as the
            // original text inside double quotes.
            return value.Replace("`", "``").Replace("$", "`$").Replace("\"", "`\"");
        }

        /// <summary>
        /// If an error is already known, the prompt is emitted unconditionally. Otherwise the
        /// script checks $hasErrorOccured when it runs, and prompts only if that flag is set.
        /// </summary>
        private static void ScriptPromptToContinue(StringBuilder script, bool hasProvisioningErrorOccurred)
        {
            if (hasProvisioningErrorOccurred)
            {
                script.AppendLine("PromptToContinueProvisioning");
            }
            else
            {
                script.AppendLine("If ($hasErrorOccured -eq $true) {");
                script.AppendLine("PromptToContinueProvisioning");
                script.AppendLine("}");
            }
        }

        public Result<string> PostScript(object profile, bool hasProvisioningErrorOccurred, bool silent)
        {
            try
            {
                // A null profile or one of another type both end in the ArgumentException, which
                // the catch below turns into a failed Result.
                var userProfile = profile as Xml.Users;
                
                if (userProfile == null)
                {
                    throw new ArgumentException("Profile object was not a 'Users' object.");
                }

                StringBuilder postScript = new StringBuilder();
                postScript.AppendLine("");
                postScript.AppendLine("# Script: Users (Post)");
                postScript.AppendLine("");

                // find the users to be auto-logged in
                IEnumerable<Xml.User> autoLoginUsers = userProfile.UserList.Where(u => u.IsAutoLogon);
                string IsCritical = "$false";
                if (StoreControllerUtility.pluginCritical.Contains("Users"))
                {
                    IsCritical = "$true";
                }

                // The Where query is lazy, so each Count() call enumerates UserList again.
                if (autoLoginUsers.Count() > 1)
                {
                    // if more than one, use the first user that is not an Admin
                    var autoLoginUser = autoLoginUsers.OrderByDescending(u => u.Type != "Admin").First();
                    postScript.AppendLine(string.Format("Write-Warning \"More than one auto-logon user specified. There should be only one. Using '{0}'.\"", EscapeForPowerShell(autoLoginUser.Name)));
                    if (!silent)
                    {
                        ScriptPromptToContinue(postScript, hasProvisioningErrorOccurred);
                    }
                    ScriptAutoLogonUser(postScript, autoLoginUser);
                }
                else if (autoLoginUsers.Count() == 1)
                {
                    // only one user was marked for auto login
                    if (!silent)
                    {
                        ScriptPromptToContinue(postScript, hasProvisioningErrorOccurred);
                    }

                    ScriptAutoLogonUser(postScript, autoLoginUsers.Single());
                }
                else
                {
                    postScript.AppendLine("Write-Host \"No auto-logon user specified.\"");
                }

                return new Result<string> { Success = true, ErrorMessage = string.Empty, Data = postScript.ToString() };
            }
            catch (Exception ex)
            {
                // Every exception is returned as a failed Result, including those from config
                // loading or decryption, with the full exception text and empty script data.
                return new Result<string> { Success = false, ErrorMessage = ex.ToString(), Data = string.Empty };
            }
        }
    }
}
