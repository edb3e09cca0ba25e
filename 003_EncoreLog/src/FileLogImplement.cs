/*
 * Writes log lines to one file per day, named from today's date plus the configured base name, in
 * LogFolder. FileLoggerBase.log calls getCurrentLogStream under its lock. That method reopens the
 * stream when the date part of the name changes. Once the file reaches maxLogfileSize, it renames
 * the file to a .backup copy and starts a fresh one. Both constructors also prune old .log and
 * .backup files in the folder.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Encore.Log {
    public class FileLogImplement : FileLoggerBase {
        private readonly Object lockObj = new Object();
        protected FileStream file = null;

        /// <summary>
        /// With LogFolder set to "", paths resolve against the current directory, and
        /// deleteOldFiles returns at once because Directory.Exists("") is false.
        /// </summary>
        public FileLogImplement() {
            LogFolder = "";
            LogFileName = getDefaultLogFileName();
            deleteOldFiles();
        }

        /// <summary>
        /// Serves in deleteOldFiles both as the file count that triggers pruning and as the age
        /// limit in days.
        /// </summary>
        private int _maxLogfileCount = 30;
        /// <summary>
        /// 10 × 1024 × 1024 = 10,485,760 bytes.
        /// </summary>
        private long _maxLogfileSize = 1024 * 1024 * 10;//10Mb

        public int maxLogfileCount {
            get { return _maxLogfileCount; }
            set { _maxLogfileCount = value; }
        }

        public long maxLogfileSize {
            get { return _maxLogfileSize; }
            set { _maxLogfileSize = value; }
        }

        bool _LogDisable = false;
        public override bool LogDisable {
            get {
                return _LogDisable;
            }
            set {
                _LogDisable = value;
            }
        }
        /// <summary>
        /// Passing true turns logging off.
        /// </summary>
        public void setLoggingType(bool type) {
            LogDisable = type;
        }
        public void deleteOldFiles() {
            if (!Directory.Exists(LogFolder))
                return;
            // The search includes subfolders and matches paths ending in .log or containing
            // .backup.
            string[] filePaths = Directory.GetFiles(LogFolder, "*.*", SearchOption.AllDirectories).Where(o => o.EndsWith(".log") || o.Contains(".backup")).ToArray();
            if (filePaths.Length > maxLogfileCount) {
                foreach (string path in filePaths) {
                    string fileName = Path.GetFileName(path);
                    // Only files whose name contains "TalvaBex" are ever deleted here.
                    if (!fileName.Contains("TalvaBex"))

                    continue;

                    DateTime creationTime = new FileInfo(path).CreationTime;
                    TimeSpan deltaTime = DateTime.Now.Subtract(creationTime);

                    // With the default of 30, this runs only when more than 30 files match, and
                    // then deletes those older than 30 days.
                    if (deltaTime.TotalDays > maxLogfileCount) {
                        File.Delete(path);
                    }
                }
            }
        }
        private FileStream createLogFile() {
            // An empty folder skips creation, and the file lands in the current directory.
            if (!Directory.Exists(LogFolder) && !string.IsNullOrEmpty(LogFolder))
                Directory.CreateDirectory(LogFolder);

            if (string.IsNullOrEmpty(LogFileName))
                LogFileName = getDefaultLogFileName();

            // The getter adds the date prefix, so base name "log" gives today's yyyyMMdd followed
            // by log.log.
            string logName = Path.Combine(LogFolder, LogFileName + ".log");
            FileStream fstream = null;
            try {
                if (!File.Exists(logName)) {
                    // FileShare.ReadWrite lets other readers and writers open the file while this
                    // stream holds it.
                    fstream = new FileStream(logName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                }
                else {
                    fstream = new FileStream(logName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                }
            }
            catch (Exception e) {
                Console.WriteLine("");
            }
            // Null when opening failed; FileLoggerBase.log then returns false without writing.
            return fstream;
        }

        protected string getDefaultLogFileName() {
            return DateTime.Now.ToString("yyyyMMddhhmmss") + Assembly.GetExecutingAssembly().GetName().Name + ".log";
        }

        private string _logFolder = "";
        public override string LogFolder {
            get {
                return _logFolder;
            }
            set {
                _logFolder = value;
            }
        }

        /// <summary>
        /// p2 is stored as the base name without a date; the LogFileName getter adds the date on
        /// every read.
        /// </summary>
        public FileLogImplement(string logFolder, string p2) {
            _logFolder = logFolder;
            _logFileName = p2;
            deleteOldFiles();
        }

        private string _logFileName = "";
        public override string LogFileName {
            get {
                return getLogFileName(_logFileName);
            }
            set {
                _logFileName = value;
            }
        }

        protected virtual String getLogFileName(String logFileName) {
            return DateTime.Now.ToString("yyyyMMdd") + logFileName;
        }

        protected override FileStream getCurrentLogStream() {
            // FileStream.Name is the full path, so after midnight it no longer contains the new
            // date-prefixed name and the old stream is closed. The size check runs only when the
            // stream is kept.
            if (file == null || !(file.Name.Contains(getLogFileName(_logFileName)))) {
                if (file != null)
                    file.Close();
                file = createLogFile();
            }
            else
                controlLogSize(file.Length); ;
            return file;
        }

        private void controlLogSize(long size) {
            // Uses >=, so a file that reaches exactly maxLogfileSize is rolled.
            if (size >= maxLogfileSize) {
                file.Close();
                renameFile();

                file = createLogFile();
            }
        }

        private void renameFile() {

            // This is the same path createLogFile opens, so the rename moves the live file aside.
            string newName = Path.Combine(LogFolder, LogFileName + ".log");

            string sFormerLogFile = newName + ".backup";
            // Deletes repeatedly with 10 ms pauses until the old backup is gone, because File.Move
            // fails when the target exists; only one backup is ever kept.
            while (File.Exists(sFormerLogFile)) {
                File.Delete(sFormerLogFile);
                Thread.Sleep(10);
            }
            System.IO.File.Move(newName, sFormerLogFile);
        }
    }
}
