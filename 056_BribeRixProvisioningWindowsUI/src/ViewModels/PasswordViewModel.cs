using log4net;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Reflection;
using System.Security.Principal;
using BribeRix.Provisioning.Windows.UI.Common;


namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    /// <summary>
    /// Dialog that checks the typed administrator password. On a match it starts reprovisioning: it
    /// sets autologon, writes a flag file and logs the user off.
    /// </summary>
    public class PasswordViewModel : DialogViewModel<MessageBoxResult>
    {
        readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The values are the native NetAPI and Win32 error numbers, so they must not be
        /// renumbered. The underlying type is uint to match the native return type.
        /// </summary>
        public enum NET_API_STATUS : uint
        {
            NERR_Success = 0,
            /// <summary>
            /// This computer name is invalid.
            /// </summary>
            NERR_InvalidComputer = 2351,
            /// <summary>
            /// This operation is only allowed on the primary domain controller of the domain.
            /// </summary>
            NERR_NotPrimary = 2226,
            /// <summary>
            /// This operation is not allowed on the special group.
            /// </summary>
            NERR_SpeGroupOp = 2234,
            /// <summary>
            /// This operation is not allowed on the last administrative account.
            /// </summary>
            NERR_LastAdmin = 2452,
            /// <summary>
            /// The password parameter is invalid.
            /// </summary>
            NERR_BadPassword = 2203,
            /// <summary>
            /// The password does not meet the password policy requirements. Check the minimum password length, password complexity and password history requirements.
            /// </summary>
            NERR_PasswordTooShort = 2245,
            /// <summary>
            /// The user name could not be found.
            /// </summary>
            NERR_UserNotFound = 2221,
            /// <summary>
            /// The user does not have access to the requested information.
            /// </summary>
            ERROR_ACCESS_DENIED = 5,
            /// <summary>
            /// Not enough memory is available to process this function.
            /// </summary>
            ERROR_NOT_ENOUGH_MEMORY = 8,
            /// <summary>
            /// The parameter is incorrect.
            /// </summary>
            ERROR_INVALID_PARAMETER = 87,
            /// <summary>
            /// The name contains characters that are not valid for a DNS host name.
            /// </summary>
            ERROR_INVALID_NAME = 123,
            /// <summary>
            /// The value of the specified information level is not valid.
            /// </summary>
            ERROR_INVALID_LEVEL = 124,
            /// <summary>
            /// There are too many names in the supplied list.
            /// </summary>
            ERROR_MORE_DATA = 234,
            /// <summary>
            /// Attempting to connect to the same resource as an existing connection.
            /// </summary>
            ERROR_SESSION_CREDENTIAL_CONFLICT = 1219
        }

        NET_API_STATUS nStatus;


        [DllImport("Netapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern NET_API_STATUS NetUserChangePassword(
           [MarshalAs(UnmanagedType.LPWStr)]string domainname,
           [MarshalAs(UnmanagedType.LPWStr)]string username,
           [MarshalAs(UnmanagedType.LPWStr)]string oldpassword,
           [MarshalAs(UnmanagedType.LPWStr)]string newpassword
        );


        /// <summary>
        /// SetLastError is true so that Marshal.GetLastWin32Error can report why the logon failed.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(
            String pszUsername,
            String pszDomain,
            String pszPassword,
            int dwLogonType,
            int dwLogonProvider,
            ref IntPtr phToken
       );

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// The Bool marshalling maps the native BOOL, which is 4 bytes, onto a .NET bool.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]

        static extern bool ExitWindowsEx(uint uFlags, uint dwReason);



        String _passwordText;
        public String PasswordText
        {
            get
            {
                return _passwordText;
            }
            set
            {
                _passwordText = value;
                OnPropertyChanged(() => PasswordText);
            }
        }
        ICommand _okCommand;
        public ICommand OKCommand
        {
            get
            {
                // The command is created on first access and then reused, so bindings always see
                // the same instance.
                return _okCommand ?? (_okCommand = new ActionCommand(Restage));
            }
        }


        public void Restage()
        {
            // Null means nothing was typed, so the user gets a prompt instead of a password check.
            if (PasswordText != null)
            {
                if (PasswordText == RestageFunctionality._password)
                {
                    _log.Info("The password entered verified successfully.");

                    AutoClosingMessageBox.Show("System will logoff in order to reprovision", "Logoff", 2500, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    // Autologon and the flag file must be written before ExitWindowsEx, because
                    // logging off ends this process.
                    RestageFunctionality.SetAutoAdminlogon();
                    string filepath = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\reprovision.flg";

                    // File.Create makes an empty file, or truncates the file if it already exists.
                    File.Create(filepath);

                    _log.Info("System is about to shutdown.");


                    // A uFlags value of 0 is EWX_LOGOFF, which ends the current user's session.
                    ExitWindowsEx(0, 0);
                }
                else
                {
                    _log.Info("The password entered could not be verified successfully.");
                    AutoClosingMessageBox.Show("Wrong password entered", "", 2500, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                }
            }
            else
            {
                AutoClosingMessageBox.Show("Please enter Administrator password", "", 2500, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
        }

        /// <summary>
        /// Logs on as RestageFunctionality._userName on the local machine and makes the autologon,
        /// profile and restart changes under that identity. Any exception is logged and not
        /// rethrown.
        /// </summary>
        public void ImpersonateUserForRegistryChanges()
        {


            WindowsImpersonationContext impersonationContext = null;
            IntPtr tokenHandle = IntPtr.Zero;

            try
            {
                // "." selects the local account database. 2 is LOGON32_LOGON_INTERACTIVE and 0 is
                // LOGON32_PROVIDER_DEFAULT.
                bool returnValue = LogonUser(RestageFunctionality._userName, ".", RestageFunctionality._password, 2, 0, ref tokenHandle);

                if (!returnValue)
                {
                    _log.InfoFormat("Exception impersonating user, error code: " + Marshal.GetLastWin32Error());

                    // No token was produced, so the finally block has nothing to undo.
                    return;
                }

                // The calls below run as the logged-on user until Undo runs in the finally block.
                impersonationContext = WindowsIdentity.Impersonate(tokenHandle);

                _log.InfoFormat("Main() windows identify after impersonation: " + WindowsIdentity.GetCurrent().Name);

                RestageFunctionality.SetAutoAdminlogon();

                RestageFunctionality okClass = new RestageFunctionality();

                okClass.ChangeprofiletoAutomatic();

                RestartManager.DisableRun();
            }

            catch (Exception ex)
            {
                _log.InfoFormat("Exception impersonating user: " + ex.Message);
            }
            finally
            {
                // Undo runs on every path, before the token is closed, so the thread does not keep
                // the impersonated identity.
                if (impersonationContext != null)
                {
                    impersonationContext.Undo();

                }

                // Free the tokenHandle handle.

                if (tokenHandle != IntPtr.Zero)
                {
                    CloseHandle(tokenHandle);
                }
            }
        }
    }
}
