using System;
using System.Runtime.InteropServices;
using System.Diagnostics; 

namespace taldero.Module
{
    /// <summary>
    /// Description of the talderoModule class, used as interface for accessing Log API.
    /// </summary>
    /// <example>
    /// The following example demonstrates how to use the Module interface.
    /// <code>
    /// public static void pquiTest()
    /// {
    ///     Module.talderoModule.talderoModuleInitialize(@"S:\alridex\bin", "TestLog", @"S:\alridex\bin\LOG_DIR");
    ///     Module.talderoModule moduleLog = new Module.talderoModule(Module.talderoModule.ModuleCode.NPREM_INIC);
    ///     moduleLog.Debug("mensagem debug");
    ///     moduleLog.Info("mensagem info");
    ///     moduleLog.Warn("mensagem warn");
    ///     moduleLog.Error("mensagem error");
    ///     moduleLog.Fatal("mensagem fatal");
    /// }
    /// </code>
    /// </example>
    public class talderoModule
    {
        /// <summary>
        /// The value is cast to int and stored per instance. LogAll hands it only to OutputOnDebug,
        /// never to the native log call.
        /// </summary>
        public enum ModuleCode
        {
            NPREM_INIC = 0x10000,		/* Interface com o Sistema de Iniciação: Carga de modelos */
            NPREM_ORB = 0x480000,
            // The Alridex display modules log under the ORB group.
            Alridex = NPREM_ORB + 1,
            MODULE_ALRIDEX_COMMON = NPREM_ORB + 2,
            AlridexORB = NPREM_ORB + 3,
            Orb = NPREM_ORB + 4,
            orb = NPREM_ORB + 5,
            VOCALORB = NPREM_ORB + 6,
            MiniORB = NPREM_ORB + 7,
            Dispatcher = NPREM_ORB + 8,
            WSC = NPREM_ORB + 9
        }
        public enum LOG_ERRORS
        { 
            RET_LOG_OK = 0,
            RET_LOG_ERROR = 1
        }

        /// <summary>
        /// These numbers cross into the native library as-is, so the order and the 67001 start must
        /// stay as they are. The values run from DEBUG = 67001 up to FATAL = 67005.
        /// </summary>
        public enum LOGLEVELS
        {
            DEBUG = 67001,				/**< DEBUG. */
            INFO,						/**< Informacional. */
            WARNING,					/**< Aviso. */
            ERROR,						/**< Erro. */
            FATAL			    		/**< Erro Fatal. */
        }

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern nint GetModuleHandle(string lpModuleName);

        #region DLL Imports
        /// <summary>
        /// Import the C based Log API initialize method
        /// </summary>
        [DllImport("npLog.dll", EntryPoint = "npLogKVSUIInitialize")]
        private static extern int npLogKVSUIInitialize([MarshalAs(UnmanagedType.LPStr)] string szDataDir,
                                                       [MarshalAs(UnmanagedType.LPStr)] string szOutPut,
                                                       [MarshalAs(UnmanagedType.LPStr)] string szRunDir,
                                                       [MarshalAs(UnmanagedType.LPStr)] string szPosdbName,
                                                       [MarshalAs(UnmanagedType.LPStr)] string szServiceName,
                                                       [MarshalAs(UnmanagedType.LPStr)] string szCfgFile,
                                                       [MarshalAs(UnmanagedType.LPStr)] string szAppVersion);

        
        /// <summary>
        /// Import the C based Log API initialize method
        /// </summary>
        [DllImport("npLog.dll", EntryPoint = "npLogInitialize")]
        private static extern int npLogInitialize([MarshalAs(UnmanagedType.LPStr)] string szDataDir,
                                                 [MarshalAs(UnmanagedType.LPStr)] string szOutPut,
                                                 [MarshalAs(UnmanagedType.LPStr)] string szRunDir,
                                                 [MarshalAs(UnmanagedType.LPStr)] string szPosdbName,
                                                 [MarshalAs(UnmanagedType.LPStr)] string szCfgFile,
                                                 [MarshalAs(UnmanagedType.LPStr)] string szAppVersion);
         
        /// <summary>
        /// Import the C based Log API _npLog method
        /// </summary>
        [DllImport("npLog.dll", EntryPoint = "_npLog")]
        private static extern int _npLog(nint imageBase,
                                        [MarshalAs(UnmanagedType.LPStr)] string pszFile,
                                        int lLine,
                                        LOGLEVELS clogLevel,
                                        int nQtdeParam,
                                        [MarshalAs(UnmanagedType.LPStr)] string msg);

        /// <summary>
        /// Import the C based Log API Finalize method
        /// </summary>
        [DllImport("npLog.dll", EntryPoint = "npLogFinalize")]
        private static extern void npLogFinalize();
        #endregion

        /// <summary>
        /// Have the Log API been Initialized?
        /// </summary>
        static private bool hasInitialize = false;
        /// <summary>
        /// The Module Number used to group logs.
        /// </summary>
        private int moduleNumber;
        /// <summary>
        /// Module Handle of the Log service dll.
        /// </summary>
        static nint hModule;

        /// <summary>
        /// Finalize the modules Log API.
        /// </summary>
        public static void talderoModuleFinalize()
        {
            // This does not clear hasInitialize, so later LogAll calls still reach the native
            // library. Without the native library there is nothing to finalize; this runs from
            // finalizers at process exit, where the console is already closed.
            try
            {
                npLogFinalize();
            }
            catch (DllNotFoundException)
            {
            }
        }
        /// <summary>
        /// Initializes the Modules Log API.
        /// </summary>
        /// <param name="gszDataDir">The directory of the configuration data.</param>
        /// <param name="moduleSuffix">Suffix used to specify a module.</param>
        /// <param name="outputDir">Specify where to save the log file.</param>
        public static void talderoModuleInitialize(string gszDataDir, string moduleSuffix, string outputDir)
        {
            try
            {
                if (!hasInitialize)
                {
                    // The flag is set before the native call, so a later call never retries, even
                    // when the native initialize returned an error. Only an exception thrown
                    // inside this block clears it again.
                    hasInitialize = true;
                    // The version comes from the file of the assembly holding this class, not from
                    // the hosting executable.
                    string currentPath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                    string appLocalPath = new Uri(currentPath).LocalPath;
                    FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(appLocalPath);
                    // The native side receives folder paths with a trailing backslash appended.
                    // The module suffix is passed as both the posdb name and the service name, and
                    // the config file is passed as an empty string.
                    if (npLogKVSUIInitialize(
                        (string)gszDataDir, // AlridexData deve conter os .XMLs de sequencia e templates para o log
                        (string)outputDir + "\\",
                        (string)System.IO.Directory.GetCurrentDirectory() + "\\",
                        moduleSuffix,
                        moduleSuffix,
                        "",
                        fileInfo.ProductVersion) != (int)LOG_ERRORS.RET_LOG_OK)
                    {
                        System.Console.WriteLine("Error calling log initialize...");
                    }
                    // A null name yields the handle of the process executable. Every entry passes
                    // this value to _npLog as its image base.
                    hModule = GetModuleHandle(null);
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag lets a later call attempt initialization again.
                hasInitialize = false;
                System.Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Construct the Module with specific Module Number.
        /// </summary>
        /// <param name="nModule">
        /// Module Number that was used by specific application module!
        /// </param>
        public talderoModule(ModuleCode nModule)
        {
            this.moduleNumber = (int)nModule;
        }
        /// <summary>
        /// Gets the Log, line and function where the Module was called.
        /// </summary>
        /// <param name="fileName">The source file name where the module was used.</param>
        /// <param name="line">The line number where the Module was called.</param>
        private void GetLogInfo(out string fileName, out int line)
        {
            // Frame 3 is the code that called Debug, Info, Warn, Error or Fatal, counting
            // GetLogInfo, LogAll and that wrapper as frames 0 to 2. If LogAll is called directly,
            // the reported frame is one level above the real caller. Adding or removing a wrapper
            // layer means changing this depth.
            StackFrame sF = new StackFrame(3, true);
            fileName = sF.GetFileName();
            fileName = System.IO.Path.GetFileName(fileName);
            line = sF.GetFileLineNumber();
            // A line of 0 means no line data was available for the frame. The class and method
            // names are then appended so the entry still points somewhere, giving for example
            // "File.cs.Worker.Run", or ".Worker.Run" when the file name is also missing.
            if (line == 0)
            {
                string funcName = sF.GetMethod().Name;
                string className = sF.GetMethod().DeclaringType.Name;
                fileName = fileName + "." + className + "." + funcName;
            }
        }
        /// <summary>
        /// Display the level, file name and line number in the debug display output.
        /// The names are Self Desciptive!
        /// </summary>
        /// <param name="level">The Log Level.</param>
        /// <param name="fileName">The source file name.</param>
        /// <param name="line">The line number.</param>
        /// <param name="moduleNumber">The module number</param>
        /// <param name="message">The message log.</param>
        private void OutputOnDebug(string level, string fileName, int line, int moduleNumber, string message)
        {
        }
        /// <summary>
        /// Writes the interanl logs
        /// </summary>
        /// <param name="message">The message log.</param>
        /// <param name="level">The Log Level.</param>
        public void LogAll(string message, LOGLEVELS level)
        {
            // Messages logged before talderoModuleInitialize succeeds are dropped without any
            // output.
            if (!hasInitialize)
                return; // Ignore is not initalized!

            string fileName;
            int line;
            try
            {
                GetLogInfo(out fileName, out line);
                OutputOnDebug(level.ToString(), fileName, line, moduleNumber, message);
                // One parameter is declared because the whole text goes through as the single
                // message string. Any nonzero result is treated as a failure.
                if (_npLog(hModule, fileName, line, level, 1, message) != (int)LOG_ERRORS.RET_LOG_OK)
                {
                    OutputOnDebug(level.ToString(), fileName, line, moduleNumber, "error");
                }
            }
            catch (Exception ex)
            {
                // Logging failures are written to the console and never rethrown, so a log call
                // cannot stop the caller.
                System.Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Logs a Debug message
        /// </summary>
        public void Debug(string message)
        {
            // The level wrappers must call LogAll directly so the stack depth used in GetLogInfo
            // stays correct.
            LogAll(message, LOGLEVELS.DEBUG);
        }
        /// <summary>
        /// Logs a Error message
        /// </summary>
        public void Error(string message)
        {
            LogAll(message, LOGLEVELS.ERROR);
        }
        /// <summary>
        /// Logs a Fatal message
        /// </summary>
        public void Fatal(string message)
        {
            LogAll(message, LOGLEVELS.FATAL);
        }
        /// <summary>
        /// Logs a Info message
        /// </summary>
        public void Info(string message)
        {
            LogAll(message, LOGLEVELS.INFO);
        }
        /// <summary>
        /// Logs a Warning message
        /// </summary>
        public void Warn(string message)
        {
            LogAll(message, LOGLEVELS.WARNING);
        }
    }
}
