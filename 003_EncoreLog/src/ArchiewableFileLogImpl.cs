/*
 * Writes log lines into a series of numbered files in LogFolder. Each file is named from today's
 * date, LogFileName and an index, and the next index starts once the open file grows past
 * DailyFileSize. FileLoggerBase.log calls getCurrentLogStream under its lock. That method either
 * returns the open stream, or works out a new index, prunes today's oldest files and opens the new
 * name through openForLog. CurrentFileIndex and file persist between calls, so the index keeps
 * rising for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Encore.Log
{
    public partial class ArchiewableFileLogImpl : FileLoggerBase
    {
        /// <summary>
        /// Separator split on in isArchievableFile; createFileNameForIndex writes the same
        /// character as a literal.
        /// </summary>
        private const char DELIM = '_';

        /// <summary>
        /// Index of the file in use; 0 until the first getCurrentLogStream call sets it from the
        /// folder contents.
        /// </summary>
        private int CurrentFileIndex = 0;
        /// <summary>
        /// Open stream reused across calls; null until the first call, then replaced at each
        /// rollover.
        /// </summary>
        private FileStream file;
        private long _dailyFileSize;
        private bool _archiveMonthly;
        private int _deleteTimeInterval;
        private int _DailyFileCount;
        private string _logFileName;
        private string _logFolder;
        bool _LogDisable = false;
        /// <summary>
        /// LogFolder and LogFileName are not set here and must be assigned through their properties
        /// before the first log call.
        /// </summary>
        public ArchiewableFileLogImpl(long dailyFileSize, bool archiweMonthly, int deleteTimeInterval, int numDailyFiles = 5)
        {
            DailyFileSize = dailyFileSize;
            ArchiveMonthly = archiweMonthly;
            DeleteTimeInterval = deleteTimeInterval;
            DailyFileCount = numDailyFiles;
        }
        /// <summary>
        /// Builds header_logFileName_index.log; header H, name N and index 3 give H_N_3.log, which
        /// getFileIndexFromName reads back as 3.
        /// </summary>
        private string createFileNameForIndex(string header,string logFileName,int index)
        {
           return header+'_'+logFileName+'_'+index+".log";
        }
        /// <summary>
        /// Threshold in bytes, compared with FileStream.Length using &gt;, so a file exactly at the
        /// limit keeps growing.
        /// </summary>
        public long DailyFileSize
        {
            set { _dailyFileSize = value; }
            get { return _dailyFileSize; }
        }
        public bool ArchiveMonthly
        {
            set { _archiveMonthly = value; }
            get { return _archiveMonthly; }
        }
        public int DeleteTimeInterval
        {
            set { _deleteTimeInterval = value; }
            get { return _deleteTimeInterval; }
        }
        /// <summary>
        /// Upper bound on today's files that removeOldLogs uses to decide how many to delete.
        /// </summary>
        public int DailyFileCount
        {
            set { _DailyFileCount = value; }
            get { return _DailyFileCount; }
        }
        public override string LogFileName
        {
            set { _logFileName = value; }
            get { return _logFileName; }
        }
        public override string LogFolder
        {
            set { _logFolder = value; }
            get { return _logFolder; }
        }
        public override bool LogDisable
        {
            get
            {
                return _LogDisable;
            }
            set
            {
                _LogDisable = value;
            }
        }
        /// <summary>
        /// On the first call, picks the index from the newest of today's files by creation time and
        /// moves to the next index if that file is already over DailyFileSize; an empty folder
        /// starts at 1. Later calls return the open stream until its length passes DailyFileSize,
        /// then close it and step the index.
        /// </summary>
        protected override FileStream getCurrentLogStream()
        {
            // This initial value is overwritten on every path that reaches openForLog.
            string nonAchievedPart = DateTime.Now.ToString("yyyyMMdd") + "log";
            // Read once so the same oldest-first snapshot serves both index recovery and pruning.
            List<FileInfo> fInf = getLogFiles(LogFolder);
            if (file == null)
            {
                if (fInf.Count == 0)
                {
                    CurrentFileIndex = 1;
                    nonAchievedPart = createFileNameForIndex(PreLogName,LogFileName,CurrentFileIndex);
                }
                else
                {
                    CurrentFileIndex = getFileIndexFromName(fInf.Last().Name);
                    // If the newest is H_N_2.log and holds more than DailyFileSize bytes, logging
                    // continues in H_N_3.log; otherwise it appends to H_N_2.log.
                    if (fInf.Last().Length > DailyFileSize)
                        CurrentFileIndex++;
                    nonAchievedPart = createFileNameForIndex(PreLogName,LogFileName,CurrentFileIndex);
                }
            }
            else
            {
                if (file.Length > DailyFileSize)
                {
                    // Flushed and closed before the index changes so the finished file is complete
                    // on disk.
                    endLogFile(file);
                    CurrentFileIndex++;
                    nonAchievedPart = createFileNameForIndex(PreLogName,LogFileName,CurrentFileIndex);
                }
                else
                {
                    return file;
                }
            }
            // Pruning uses the snapshot taken before opening, so the file about to be opened is
            // not counted.
            removeOldLogs(fInf);
            archieveLogs(LogFolder);
            // The rollover name uses the date at the moment of rollover, and an existing file of
            // that name is appended to.
            this.file = openForLog(nonAchievedPart);
            return this.file;
        }

        private void archieveLogs(string LogFolder)
        {

            if (Directory.Exists(LogFolder))
            {
                DirectoryInfo dInf = new DirectoryInfo(LogFolder);
                FileInfo[] fInfs = dInf.GetFiles().Where(o => isArchievableFile(o.Name) && isLogFile(o.Name)).ToArray();//choose achiwevable files
            }
        }

        private bool isArchievableFile(string fileName)
        {
            try
            {
                string count = fileName.Split(DELIM)[0];//take daily count
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        private void removeOldLogs(List<FileInfo> fInf)
        {
            // Re-sorted by creation time so the loop below always deletes the oldest entries
            // first.
            fInf = fInf.OrderBy(o => o.CreationTime).ToList();
            if (fInf.Count > DailyFileCount)
            {
                // Deletes Count - DailyFileCount + 1 files; with 7 files and a count of 5 it
                // removes the 3 oldest, leaving 4 before the next file is opened.
                for (int i = 0; i < fInf.Count - DailyFileCount + 1; i++)
                {
                    fInf[i].Delete();
                }
            }

        }

        private FileStream openForLog(string fileName)
        {
            // The folder is created on demand, so the first write works even when it does not
            // exist yet.
            if (!Directory.Exists(LogFolder))
                Directory.CreateDirectory(LogFolder);
            string logName = Path.Combine(LogFolder, fileName);
            if (File.Exists(logName))
                return File.Open(logName, FileMode.Append);
            else
                return File.Create(logName);
        }

        private void endLogFile(FileStream file)
        {
            file.Flush();
            file.Close();
        }

        /// <summary>
        /// Takes the text before the first '.', then the third '_' field: H_N_3.log gives 3.
        /// Returns 0 when there are fewer fields or the field is not an integer.
        /// </summary>
        private int getFileIndexFromName(string logFileName)
        {
            int ret = 0;
            try
            {
                string indexString = logFileName.Split('.')[0].Split('_')[2];
                ret = int.Parse(indexString) ; 
            }
            catch (Exception e)
            {
            }
            return ret;
        }

        List<FileInfo> getLogFiles(string LogFolder)
        {
            List<FileInfo> fInf = new List<FileInfo>();
            if (Directory.Exists(LogFolder))
            {
                DirectoryInfo dInf = new DirectoryInfo(LogFolder);
                fInf = dInf.GetFiles().ToList();
                // Only names starting with today's date that contain both '_' and '.' count, so
                // files from earlier days are never indexed or pruned here.
                fInf = fInf.Where(o => o.Name.StartsWith(PreLogName) && o.Name.Contains('_') && o.Name.Contains('.')).ToList();
                fInf = fInf.OrderBy(o => o.CreationTime).ToList();
            }
            return fInf;
        }
        /// <summary>
        /// Re-evaluated on every access, so the prefix changes at midnight.
        /// </summary>
        public string PreLogName
        {
            get
            {
                return DateTime.Now.ToString("yyyyMMdd");
            }
        }
    }
}
