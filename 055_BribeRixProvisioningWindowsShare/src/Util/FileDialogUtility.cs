using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using log4net;
using BribeRix.Provisioning.Portable.Core;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// Wraps the Win32 common dialogs and the shell folder browser, with helpers for each kind of
    /// file. Every dialog is owned by the WPF main window, so it needs
    /// Application.Current.MainWindow on the UI thread.
    /// </summary>
    public static class FileDialogUtility
    {
        private static readonly ILog _log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    
        #region OpenFileDialog

        // some constants used by the MS-Libraries
        private const int OFN_OVERWRITEPROMPT = 0x00000002;
        /// <summary>
        /// This is the value written as 0x00000008 in OpenFile; both dialogs pass it.
        /// </summary>
        private const int OFN_NOCHANGEDIR = 8;

        // the next lines import the used methods

        [DllImport("comdlg32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool GetOpenFileName([In, Out] OpenFileName ofn);

        /// <summary>
        /// Both imports use the same OpenFileName class. StructSize tells the API which layout it
        /// is receiving.
        /// </summary>
        [DllImport("Comdlg32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool GetSaveFileName([In, Out] OpenFileName ofn);

        [DllImport("comdlg32.dll", SetLastError = true)]
        private static extern int CommDlgExtendedError();

        // an own classdefinition of OPENFILENAME
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private class OpenFileName
        {
            /// <summary>
            /// The fields must stay in this order and keep these types, because the class is
            /// marshalled sequentially to match OPENFILENAME. Reordering or removing a field breaks
            /// the dialog call.
            /// </summary>
            public int StructSize = 0; //Size of the structure
            public IntPtr DlgOwner = IntPtr.Zero; //Handle of dialog box owner
            public IntPtr Instance = IntPtr.Zero; //For old v16-Library stuff, not used
            public string Filter = null; //Filter string for filename selection
            public string CustomFilter = null; //See MS documentation
            public int MaxCustFilter = 0; //See MS documentation
            public int FilterIndex = 0; //See MS documentation
            public string File = null; //Filename as returned
            public int MaxFile = 0; //Maximum length of filename 
            public string FileTitle = null; //Filename without directory as returned
            public int MaxFileTitle = 0; //Maximum length of filename without directory 
            public string InitialDir = null; //Directory to start with
            public string Title = null; //Title to use
            public int Flags = 0; //See MS documentation
            public short FileOffset = 0; //See documentation of MS
            public short FileExtension = 0; //See documentation of MS
            public string DefExt = null; //Default extension
            public IntPtr CustData = IntPtr.Zero; //See documentation of MS
            public IntPtr Hook = IntPtr.Zero; //See documentation of MS
            public string TemplateName = null; //See documentation of MS
            public IntPtr ReservedPtr = IntPtr.Zero; //See documentation of MS
            public int ReservedInt = 0; //See documentation of MS
            public int FlagsEx = 0; //See documentation of MS
        }

        /// <summary>
        /// Folder-browser message numbers. The set-selection message is the W variant, which goes
        /// with the Auto string marshalling on SendMessage.
        /// </summary>
        private const int WM_USER = 0x400;
        private const int BFFM_INITIALIZED = 1;
        private const int BFFM_SELCHANGED = 2;
        private const int BFFM_SETSELECTIONW = WM_USER + 103;
        private const int BFFM_SETSTATUSTEXTW = WM_USER + 104;
        private delegate int BrowseCallBackProc(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);

        /// <summary>
        /// Field order must match BROWSEINFO for sequential marshalling. Callback is marshalled as
        /// a function pointer for the duration of the call.
        /// </summary>
        private struct BrowseInfo
        {
            /// <summary>
            /// Owner window of the dialog
            /// </summary>
            public IntPtr Owner;

            /// <summary>
            /// Root folder to use
            /// </summary>
            public IntPtr Root;

            /// <summary>
            /// Pre-selected folder name
            /// </summary>
            public string DisplayName;

            /// <summary>
            /// Title to use
            /// </summary>
            public string Title;

            /// <summary>
            /// Flags of how to do
            /// </summary>
            public uint Flags;

            /// <summary>
            /// Pointer to callback function (<see cref="BrowseCallBackProc"/>)
            /// </summary>
            public BrowseCallBackProc Callback;

            /// <summary>
            /// Parameter-expression to the callback function
            /// </summary>
            public IntPtr Param;

            /// <summary>
            /// Number of the "System-Image" to display with the dialog. Here this
            /// can be used to pass a "SPECIAL", or "USER" number
            /// </summary>
            public int Image;
        }

        const UInt32 BIF_NEWDIALOGSTYLE = 0x00000040;
        const UInt32 BIF_SHAREABLE = 0x00008000;

        /// <summary>
        /// Handed from OpenFolder to the callback through a static field rather than Param, so two
        /// folder dialogs open at the same time would share it.
        /// </summary>
        private static string _initialPath;

        // this import statement links to the Shell-function that allows folder-access
        [DllImport("shell32.dll")]
        private static extern IntPtr SHBrowseForFolder(ref BrowseInfo lpbi);

        // imports the function to create a file path from a PIDL-expression
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SHGetPathFromIDList(IntPtr pidl, IntPtr pszPath);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, string lParam);
        /// <summary>
        /// Callback for the folder browser. Once the dialog is initialised it selects _initialPath;
        /// every message returns 0.
        /// </summary>
        private static int OnBrowseEvent(IntPtr hWnd, int msg, IntPtr lp, IntPtr lpData)
        {
            var uMsg = msg;

            switch (uMsg)
            {
                case BFFM_INITIALIZED:
                    //Indicates that the browse dialog box has finished initializing. The lpData value is zero.
                    SendMessage(new HandleRef(null, hWnd), BFFM_SETSELECTIONW, 1, _initialPath);  // this will work on waparam = "1"  path is set..
                    break;
                case BFFM_SELCHANGED:
                    //Indicates that the selection has changed. 
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Shows the Save dialog and returns the chosen path, or an empty string on cancel. Any
        /// failure is rethrown wrapped, and the process working directory is restored afterwards.
        /// </summary>
        public static string SaveFile(string filter, string initialPath, string defaultExtension, string suggestedFilename)
        {
            var workingDirectory = CurrentWorkingDirectoryUtility.GetWorkingDirectory();
            try
            {
                // IWin32 Window implementation of the main window...
                var hWnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;

                var ofn = new OpenFileName();

                ofn.StructSize = Marshal.SizeOf(ofn);

                ofn.DlgOwner = hWnd;

                // The API expects pairs separated by nulls and ending in a double null. For
                // example, "XML (.xml)|*.xml" becomes "XML (.xml)\0*.xml\0", and marshalling adds
                // the final null.
                ofn.Filter = filter.Replace('|', '\0') + '\0'; // convert '|' to '\0'

                var buffer = new char[260];
                // Pre-fills the file name and cuts it to 260 chars. Being 260 long, buffer fills
                // MaxFile completely when the name is that long, leaving no room for a terminator.
                // A null suggestedFilename throws here.
                suggestedFilename.CopyTo(0, buffer, 0, Math.Min(suggestedFilename.Length, 260));
                ofn.File = new string(buffer);
                ofn.MaxFile = ofn.File.Length;

                ofn.FileTitle = new string(new char[64]);
                ofn.MaxFileTitle = ofn.FileTitle.Length;

                ofn.InitialDir = initialPath;

                ofn.Title = "Save as...";

                ofn.Flags = OFN_OVERWRITEPROMPT | OFN_NOCHANGEDIR;

                ofn.DefExt = defaultExtension;

                if (GetSaveFileName(ofn))
                {
                    // The returned string is the 260-char buffer; whether the chars after the path
                    // are trimmed depends on how the string is marshalled back.
                    return ofn.File;
                }
                // A return code of 0 means the user cancelled; anything else is a real dialog
                // error.
                var iError = CommDlgExtendedError();
                if (iError != 0)
                {
                    // raise an error only in case of an error
                    throw new Exception(string.Format("Failed to launch 'save file' dialog (error {0})", iError));
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                throw new Exception("Failed to launch 'save file' dialog.", e);
            }
            finally
            {
                //Set the current directory back to what it was, because the dialog changes it to whatever was just chosen...
                Directory.SetCurrentDirectory(workingDirectory);
            }
        }

        /// <summary>
        /// Same as SaveFile but for opening. Cancel is detected through CommDlgExtendedError; the
        /// last Win32 error is only reported alongside it.
        /// </summary>
        public static string OpenFile(string filter, string initialPath, string defaultExtension)
        {
            var workingDirectory = CurrentWorkingDirectoryUtility.GetWorkingDirectory();
            try
            {
                // IWin32 Window implementation of the main window...
                var hWnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;

                var ofn = new OpenFileName();

                ofn.StructSize = Marshal.SizeOf(ofn);

                ofn.DlgOwner = hWnd;

                ofn.Filter = filter.Replace('|', '\0') + '\0'; // convert '|' to '\0'
                ofn.File = new string(new char[260]);
                ofn.MaxFile = ofn.File.Length;

                ofn.FileTitle = new string(new char[64]);
                ofn.MaxFileTitle = ofn.FileTitle.Length;

                ofn.InitialDir = initialPath;

                ofn.Title = "Open file...";
                ofn.DefExt = defaultExtension;

                ofn.Flags = 0x00000008;

                if (GetOpenFileName(ofn))
                {
                    return ofn.File;
                }
                var iError = Marshal.GetLastWin32Error();
                var iError2 = CommDlgExtendedError();
                if (iError2 != 0)
                {
                    // raise an error only in case of an error
                    throw new Exception(string.Format("Failed to launch 'open file' dialog (error {0}, extended error {1})", iError, iError2));
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                throw new Exception("Failed to launch 'open file' dialog.", e);
            }
            finally
            {
                //Set the current directory back to what it was, because the dialog changes it to whatever was just chosen...
                Directory.SetCurrentDirectory(workingDirectory);
            }
        }

        /// <summary>
        /// Shows the shell folder browser starting at initialPath. Returns an empty string when the
        /// user cancels or the selection has no file-system path.
        /// </summary>
        public static string OpenFolder(string title, string initialPath)
        {
            _initialPath = initialPath;
            // IWin32 Window implementation of the main window...
            var hWnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
            // A BROWSEINFO struct is used to set-up the folder-browser...
            // For details see: http://msdn.microsoft.com/library/default.asp?
            // url=/library/en-us/shellcc/platform/shell/reference/structures/browseinfo.asp
            var bi = new BrowseInfo {Owner = hWnd, Root = IntPtr.Zero, Title = title, Flags = BIF_NEWDIALOGSTYLE | BIF_SHAREABLE, Callback = OnBrowseEvent, Param = IntPtr.Zero, Image = 0};
            // initializes a pointer to invoke the folder browser window...
            var pidlRoot = Marshal.AllocHGlobal(260 * sizeof(char));
            var pidl = IntPtr.Zero;
            // a string-builder stores the path name after dialog-box is closed...
            var path = new StringBuilder(256);
            try
            {
                pidl = SHBrowseForFolder(ref bi);//imported shell-function that opens the folder box...
                
                // If the user cancels, pidl is zero and this returns false. The early return still
                // goes through the finally, which frees both buffers.
                if (SHGetPathFromIDList(pidl, pidlRoot) == false) //imported shell-function that retrieves the folder from an IDestination-Pointer...
                    return string.Empty;
                // This reads a null-terminated string out of the buffer that SHGetPathFromIDList
                // filled.
                path.Append(Marshal.PtrToStringAuto(pidlRoot)); //Convert unmanaged pidRoot into managed Datatype and store it in a String-Builder...
            }
            finally
            {
                // free memory-ressources if browser is closed...
                Marshal.FreeCoTaskMem(pidl);
                Marshal.FreeHGlobal(pidlRoot);
            }
            // returns the retrieved path...
            return path.ToString();
        }
        #endregion

        #region Extensions

        public static string GetPowerShellFilePath()
        {
            try
            {
                return OpenFile("PowerShell Script (.ps1)|*.ps1", CurrentWorkingDirectoryUtility.GetWorkingDirectory(), ".ps1");
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception in file dialog for PoewrShell file path: {0}", e);
                return null;
            }
        }

        public static string GetVhdFilePath()
        {
            try
            {
                //Hard errors in .NET, sucks.  This dialog needs to default to that specific directory if it exists,
                //otherwise the current working firectory.
                //-------------------------------------------------------------------------------------------
                if (Directory.Exists(@"C:\Virtual Machines"))
                    return OpenFile("Virtual Hard Disk (.vhd, .vhdx)|*.vhd;*.vhdx", @"C:\Virtual Machines", ".vhd|.vhdx");

                return OpenFile("Virtual Hard Disk (.vhd, .vhdx)|*.vhd;*.vhdx", CurrentWorkingDirectoryUtility.GetWorkingDirectory(), ".vhd");
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception in file dialog for PoewrShell file path: {0}", e);
                return null;
            }
        }

        public static string GetXmlProfileFileDialog(string suggestedFilename)
        {
            try
            {
                // Profiles open in the Profiles subfolder of the working directory. The trailing
                // backslash is harmless for InitialDir.
                return SaveFile("XML profile (.xml)|*.xml", CurrentWorkingDirectoryUtility.GetWorkingDirectory() + @"\Profiles\", ".xml", suggestedFilename);
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception in file dialog for XML profile: {0}", e);
                return string.Empty;
            }
        }

        public static string GetScreensaverFilePath()
        {
            try
            {
                return OpenFile("Screen saver (.scr)|*.scr", @"C:\Windows\System32", ".scr");
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception in file dialog for screensaver path: {0}", e);
                return null;
            }
        }

        public static string GetWallpaperFilePath()
        {
            try
            {
                return OpenFile("Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png", CurrentWorkingDirectoryUtility.GetWorkingDirectory(), ".jpg");
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception in file dialog for wallpaper path: {0}", e);
                return null;
            }
        }

        public static Result<string> ReadIpFromHostFileByComputerName(string computerName, string startupPath)
        {
            try
            {
                // The "*" filter has no display/pattern pair, so the dialog gets only half a
                // filter entry.
                var hostsFile = OpenFile(@"*", startupPath, @"*");

                // A cancelled dialog counts as success with empty Data, which is different from a
                // read failure.
                if (string.IsNullOrWhiteSpace(hostsFile))
                {
                    return new Result<string>()
                    {
                        Success = true,
                        ErrorMessage = string.Empty,
                        Data = string.Empty
                    };
                }

                return StoreControllerUtility.GetIpAddressByDeviceName(hostsFile, computerName);
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception in file dialog for hosts file: {0}", e);
                return new Result<string>()
                {
                    Success = false,
                    ErrorMessage = "Error reading hosts file. Please see log for details.",
                    Data = string.Empty
                };
            }
        }

        #endregion

    }
}
