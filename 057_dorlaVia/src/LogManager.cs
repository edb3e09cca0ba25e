/*
 * Writes timestamped INFO or ERROR lines to one log file per day under a fixed directory, moves
 * that day's file to a backup once it reaches 10 MB, and deletes old log files. A single instance
 * is created lazily and shared through Instance, though the public constructor can also be called
 * directly. Each construction makes sure the directory exists and runs the age cleanup. AddToLog
 * checks the file size before every append. The logging methods catch their own exceptions and
 * append a short "Err:" line to a separate fallback file in the same directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Linq;

namespace dorlaVia
{
    /// <summary>
    /// The Guid fixes the COM class identifier, and ClassInterfaceType.None means no class
    /// interface is generated for COM clients.
    /// </summary>
    [Guid("5350A72D-C6FE-43B7-8C71-1843CB18C413")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class LogManager
    {
        private const string LOG_PATH = "/FisManTR/log";
        private const string LOG_MCDLOG_FILENAME = "MCDLOG.TXT";
        private const string DATETIME_STR_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";
        private const string DATE_STR_FORMAT = "yyyyMMdd";
        private const string LOG_INFO_PREFIX = " [INFO] ";
        private const string LOG_ERROR_PREFIX = " [ERROR] ";
        private const string LOG_FILENAME_PREFIX = "LorreVex_";
        private const string LOG_FILENAME_PREFIX_FISMAN_LOG = "FismanTr_";
        private const string LOG_FILE_EXTENSION = ".log";
        private const string LOG_FILE_BACKUP_EXTENSION = ".log_bckup";
        private const string FILE_SEARCH_PATTERN = "*.log";
        private const string OPERATIONS_STARTING_MESSAGE = "[+standardOperations]";
        private const string OPERATIONS_ENDED_MESSAGE = "[-standardOperations]";
        private const string OPERATIONS_ERROR_MESSAGE = "[!standardOperations] ErrorMessage: ";

        private static LogManager _instance;

        /// <summary>
        /// Created on the first get and then reused for later calls.
        /// </summary>
        public static LogManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LogManager();
                }

                return _instance;
            }
        }
        /// <summary>
        /// Pruning runs here, so every new instance, including the first one made through Instance,
        /// removes expired files.
        /// </summary>
        public LogManager()
        {
                    if (!System.IO.Directory.Exists(LOG_PATH))
            {
                System.IO.Directory.CreateDirectory(LOG_PATH);
            }

            CheckFilesDate();
        }
        public void setAssemblyInfoToLog()
        {
            try
            {
                // Reads the version resource of the file behind the running assembly's Location.
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

                string message = "Versions: FileName: " + fvi.FileName + " FileVersion: " + fvi.FileVersion;

                AddToLog(message, LogType.INFO);
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(System.IO.Path.Combine(LOG_PATH, LOG_MCDLOG_FILENAME), DateTime.Now.ToString(DATETIME_STR_FORMAT) + " Err:" + ex.Message);
            }
        }

       
        /// <summary>
        /// Any logType other than INFO gets the ERROR prefix. Because the prefix starts with a
        /// space, "ready" logged as INFO becomes "[timestamp] =&gt;  [INFO] ready" with two spaces
        /// after the arrow, followed by a newline.
        /// </summary>
        public void AddToLog(string Message, LogType logType)
        {
            string FilePath = LOG_PATH;
            try
            {
                // The size check runs before the append, so the line that pushes the file past the
                // limit still goes into the current file, and the next call moves that file aside.
                CheckLogFileSize();

                string LineData = string.Format("[{0}] => {1}{2}{3}", new object[]
               {
                 DateTime.Now.ToString(DATETIME_STR_FORMAT), ((LogType.INFO == logType) ? LOG_INFO_PREFIX : LOG_ERROR_PREFIX), Message, Environment.NewLine
               });
                // Creates the directory again in case it was removed after construction.
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }

                // One file per calendar day, e.g. LorreVex_yyyyMMdd.log.
                File.AppendAllText(Path.Combine(FilePath, LogManager.LOG_FILENAME_PREFIX + DateTime.Now.ToString(DATE_STR_FORMAT) + LOG_FILE_EXTENSION), LineData);
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(System.IO.Path.Combine(FilePath, LOG_MCDLOG_FILENAME), DateTime.Now.ToString(DATETIME_STR_FORMAT) + " Err:" + ex.Message);
            }
        }

        private void CheckLogFileSize()
        {

            // 10 * 1024 * 1024 bytes.
            int maxSizeBytes = 10485760;
            string filePath = LOG_PATH;
            string destFilePath = System.IO.Path.Combine(filePath, LOG_FILENAME_PREFIX + DateTime.Now.ToString(DATE_STR_FORMAT) + LOG_FILE_EXTENSION);
            // The backup name carries the same date, so a day keeps only one backup, and a second
            // rotation on the same day replaces the first backup.
            string backupFilePath = Path.Combine(filePath, LOG_FILENAME_PREFIX + DateTime.Now.ToString(DATE_STR_FORMAT) + LOG_FILE_BACKUP_EXTENSION);
            try
            {
                if (System.IO.File.Exists(destFilePath))
                {
                    // Measures the size by reading the whole file into memory.
                    if (System.IO.File.ReadAllBytes(destFilePath).Length >= maxSizeBytes)
                    {
                        // File.Move throws if the destination already exists, so the old backup
                        // has to be deleted first.
                        if (System.IO.File.Exists(backupFilePath))
                        {
                            System.IO.File.Delete(backupFilePath);
                        }

                        System.IO.File.Move(destFilePath, backupFilePath);

                    }
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(System.IO.Path.Combine(filePath, LOG_MCDLOG_FILENAME), DateTime.Now.ToString(DATETIME_STR_FORMAT) + " Err:" + ex.Message);
            }
        }

        public void CheckFilesDate()
        {
            string mCDrLogPath = LOG_PATH;
            int factoryOptionDay = 30;

            try
            {
                // The prefix test uses the full path, so a file also matches when one of its
                // directory names contains a prefix.
                string[] filelist = Directory.GetFiles(mCDrLogPath, FILE_SEARCH_PATTERN, System.IO.SearchOption.AllDirectories).Where(o => o.Contains(LOG_FILENAME_PREFIX) || o.Contains(LOG_FILENAME_PREFIX_FISMAN_LOG)).ToArray();
               
                // With 30 or fewer matching files nothing is deleted, whatever their age. For
                // example, 25 files that are each 60 days old are all kept.
                if (filelist.Count() <= factoryOptionDay)
                {
                    return;
                }

                string path = "";
                double days = factoryOptionDay;        

                for (int i = 0; i < filelist.Length; i++)
                {
                
                    // Age is measured from creation time, not from the last write.
                    DateTime lastupdate = new FileInfo(filelist[i]).CreationTime;

                    TimeSpan ts = System.DateTime.Now.Subtract(lastupdate);

                   
                    
                    // TotalDays is fractional, so a file created 30 days and 1 hour ago (about
                    // 30.04) is deleted. Once the count exceeds 30, every expired file is removed,
                    // even if fewer than 30 remain.
                    if (ts.TotalDays > days)
                    {
                        path = filelist[i].ToString();

                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }
                    }
                }

              
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(System.IO.Path.Combine(mCDrLogPath, LOG_MCDLOG_FILENAME), DateTime.Now.ToString(DATETIME_STR_FORMAT) + " Err:" + ex.Message);

            }

        }
      

        /// <summary>
        /// Same as the two-argument overload, with the level fixed to INFO.
        /// </summary>
        public void AddToLog(string Message)
        {
            AddToLog(Message, LogType.INFO);
        }

        /// <summary>
        /// Writes a start marker, prunes, logs the version and writes an end marker, in that order.
        /// The called methods catch their own exceptions, so this handler only sees errors that
        /// escape them.
        /// </summary>
        public void standardOperations()
        {
            try
            {
                AddToLog(OPERATIONS_STARTING_MESSAGE, LogType.INFO);

                CheckFilesDate();
                setAssemblyInfoToLog();

                AddToLog(OPERATIONS_ENDED_MESSAGE, LogType.INFO);
            }
            catch(Exception ex)
            {
                AddToLog(OPERATIONS_ERROR_MESSAGE+ ex.Message, LogType.ERROR);
            }
        }
    }
    }
