/*
 * Decides whether to launch the Windows on-screen keyboard, and filters WPF text input down to
 * numeric characters. ShowOskKeyboard launches the keyboard unconditionally when AlwaysUseOsk is
 * set. Otherwise it queries WMI for attached keyboards and launches only when every one of them
 * reports the generic HID description. NumbersOnly is called from a text-composition handler and
 * marks disallowed input as handled. Every failure is logged and swallowed, so callers never see
 * an exception.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using log4net;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class KeyboardUtility
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private static readonly string ProgramFilesDirectory = Environment.GetEnvironmentVariable("ProgramFiles");
        private static bool _alwaysUseOsk = false;
        private static readonly object OskLock = new object();
        /// <summary>
        /// Reads and writes both take OskLock, so a value set on one thread is seen by
        /// ShowOskKeyboard running on another.
        /// </summary>
        public static bool AlwaysUseOsk { get { lock(OskLock) return _alwaysUseOsk; } set { lock (OskLock) _alwaysUseOsk = value; } }

        private static void StartOskProcess()
        {
            try
            {
                // Starts the process by the bare name osk and leaves resolving the executable to
                // the process start; a failure to start is only logged.
                new Process {StartInfo = {FileName = "osk"}}.Start();
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception starting OSK process: {0}", ex);
            }
        }

        public static void ShowOskKeyboard()
        {
            try
            {
                if (AlwaysUseOsk)
                {
                    StartOskProcess();
                }
                else
                {
                    using (var searcher = new ManagementObjectSearcher("Select Description from Win32_Keyboard"))
                    {
                        // All returns true for an empty result, so a machine where WMI reports no
                        // keyboards also gets the on-screen keyboard. A single keyboard with any
                        // other description suppresses it.
                        if (searcher.Get().Cast<ManagementObject>().All(obj => (string) obj.GetPropertyValue("Description") == "HID Keyboard Device"))
                        {
                            // Start the OSK process
                            StartOskProcess();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception showing OSK: {0}", ex);
            }
        }
        
        public static void NumbersOnly(TextCompositionEventArgs textCompositionEventArgs)
        {
            try
            {
                var arrInputChar = textCompositionEventArgs.Text.ToCharArray();
                if (arrInputChar.Any())
                {
                    var i = arrInputChar.First();
                    // Setting Handled stops the text from reaching the control, so only digits,
                    // control characters and the minus sign get through. Only the first character
                    // is inspected: for the text "7x" the 7 decides, and the whole text is
                    // accepted.
                    textCompositionEventArgs.Handled = !Char.IsNumber(i) && !char.IsControl(i) && !(i == '-');
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception filtering textbox for numeric input: {0}", ex);
            }
        }
    }
        
}
