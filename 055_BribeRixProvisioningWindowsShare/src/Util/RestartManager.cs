/*
 * Controls how the provisioning tool comes back after a reboot, through the Windows Restart
 * Manager (the Kernel32 RegisterApplicationRestart call) and through a "PT" value under the
 * machine's Run registry key. Register and RegistertoRestage both first clear the Run value with
 * DisableRun. They then register a command line with the Restart Manager and report the outcome as
 * a Result instead of throwing. EnableRun and EnableRunPT write the UI executable path into the
 * same Run value, the first with a /Splash argument. All three Run-key methods log and swallow any
 * failure.
 */
using BribeRix.Provisioning.Portable.Core;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// Registers the application with Windows Restart Manager so the LorreVex PT can restart itself after a system reboot.
    /// </summary>
    public static class RestartManager
    {
        static readonly log4net.ILog _log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// These are flag values for RegisterApplicationRestart. Combined, they stop Windows from
        /// restarting the process after a crash or a hang, so the registration covers restarts such
        /// as those for a reboot or update.
        /// </summary>
        private const int RESTART_NO_CRASH = 1;
         private const int RESTART_NO_HANG = 2;

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern uint RegisterApplicationRestart(string pwxCommandline, int dwFlags);
       
        public static Result Register(string profilePath, int position, bool silent)
        {
            try
            {
                DisableRun();
                // For example, profilePath C:\p\store.xml, position 3 and silent true give: /auto
                // "C:\p\store.xml" /resume 3. When silent is false, /open comes first instead.
                string commandLine = string.Format("{2} \"{0}\" /resume {1}", profilePath, position, silent ? "/auto" : "/open");
                _log.InfoFormat("Registering application for a restart with command line arguments: {0}", commandLine);
                uint ret = RegisterApplicationRestart(commandLine, RESTART_NO_CRASH | RESTART_NO_HANG);
                // The native call returns an HRESULT, where zero means success. Any other value is
                // turned into a readable message through Win32Exception.
                if (ret == 0)
                {
                  _log.InfoFormat("Successfully registered with the restart manager.");
                  return new Result { Success = true, ErrorMessage = string.Empty };
                }

                var err = new Win32Exception((int) ret).Message;
                _log.ErrorFormat("Error registering the application with the restart manager for profile path '{0}' and position {1}: {2}", profilePath, position, err);
                return new Result {Success = false, ErrorMessage = err};
            }
            catch (Exception ex) {
                _log.ErrorFormat("Exception registering the application with the restart manager for profile path '{0}' and position {1}: {2}", profilePath, position, ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = "Failed to register with the restart manager. Provisioning Tool will have to be restarted manually to continue provisioning after rebooting."
                };
            }
        }

        public static Result RegistertoRestage(string profilePath)
        {
            try
            {
                DisableRun();
                // Registers the same way as Register, but the command line carries only
                // /reprovision and the quoted profile path, with no position and no /auto or /open
                // switch.
                string commandLine = string.Format("/reprovision \"{0}\"", profilePath);
                _log.InfoFormat("Registering application for a restart with command line arguments: {0}", commandLine);
                uint ret = RegisterApplicationRestart(commandLine, RESTART_NO_CRASH | RESTART_NO_HANG);
                if (ret == 0)
                {
                    _log.InfoFormat("Successfully registered with the restart manager.");
                    return new Result { Success = true, ErrorMessage = string.Empty };
                }

                var err = new Win32Exception((int)ret).Message;
                _log.ErrorFormat("Error registering the application with the restart manager for profile path '{0}': {1}", profilePath, err);
                return new Result { Success = false, ErrorMessage = err };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception registering the application with the restart manager for profile path '{0}': {1}", profilePath, ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = "Failed to register with the restart manager. Provisioning Tool will have to be restarted manually to continue provisioning after rebooting."
                };
            }
        }

        private static RegistryView GetRegistryView()
        {
            // Choosing the 64-bit view on a 64-bit OS lets a 32-bit process reach the native Run
            // key rather than the redirected WOW6432Node copy.
            return (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32;
        } 
        /// <summary>
        /// Clears the PT entry in the Run registry key.
        /// </summary>
        public static void DisableRun()
        {
           
            try
            {
                // If the Run subkey can't be opened, OpenSubKey returns null and SetValue throws.
                // That case, like a permission error, lands in the catch and is only logged.
                using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetRegistryView()))
                using (RegistryKey key = hklm.OpenSubKey(@"Software\\Microsoft\\Windows\\CurrentVersion\\Run", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl))
                {
                    // The value is set to an empty string rather than deleted, so the PT entry
                    // still exists but holds no command to run.
                    key.SetValue("PT", "");
                    key.Close();
                }
            }
            catch
            {
                _log.ErrorFormat("PT is not registered in RUN registry");
            }
        }
        /// <summary>
        /// Registers PT in the Run registry key to start with the splash screen.
        /// </summary>
        public static void EnableRun()
        { 
            try
            {
                using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetRegistryView()))
                using (RegistryKey key = hklm.OpenSubKey(@"Software\\Microsoft\\Windows\\CurrentVersion\\Run", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl))
                {
                    // The executable path is built from the current working directory at call
                    // time, followed by the /Splash argument.
                    key.SetValue("PT", (CurrentWorkingDirectoryUtility.GetWorkingDirectory() + @"\LorreVex.Provisioning.Windows.UI.exe" + @" /Splash"));
                    key.Close();
                }
            }
            catch
            {
                _log.ErrorFormat("Exception registering PT in RUN registry");
            }
        }
        /// <summary>
        /// Registers PT in the Run registry key without arguments.
        /// </summary>
        public static void EnableRunPT()
        {   
            try
            {
                using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetRegistryView()))
                using (RegistryKey key = hklm.OpenSubKey(@"Software\\Microsoft\\Windows\\CurrentVersion\\Run", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl))
                {
                    // Works like EnableRun but without /Splash, so the UI is started with no
                    // arguments.
                    key.SetValue("PT", (CurrentWorkingDirectoryUtility.GetWorkingDirectory() + @"\LorreVex.Provisioning.Windows.UI.exe"));
                    key.Close();
                }
            }
            catch
            {
                _log.ErrorFormat("Exception registering PT in RUN registry");
            }
        }
    }
}
