/*
 * Writes timestamped lines to a daily log file in a fixed folder and keeps that folder from
 * growing without bound. Constructing a Logger makes sure the folder exists and deletes at most
 * one old log. AddToLog then appends one line per call, falling back to a separate LorneTo.TXT
 * error file when the append fails.
 */
using System;
using System.IO;
using System.Linq;

namespace LorneTo
{
    class Logger
    {
        const String szLogFolder = "/LorbeTec/LorneTo/log";
        
        public Logger()
        {
            if (!System.IO.Directory.Exists(szLogFolder))
                System.IO.Directory.CreateDirectory(szLogFolder);

            CheckFilesDate();
        }

        public void AddToLog(String Message)
        {
            String szLogFile = "";
            String szLogText;

            szLogFile = szLogFolder;
            try
            {
                szLogText = String.Format("[{0}] => {1}{2}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Message, Environment.NewLine);

                // Create Log Folder if folder doesn't exist
                if (!Directory.Exists(szLogFile))
                {
                    Directory.CreateDirectory(szLogFile);
                }
                // The file name takes today's date in yyyyMMdd form, so each day gets its own
                // file.
                File.AppendAllText(Path.Combine(szLogFile, "LorneTo_" + System.DateTime.Now.ToString("yyyyMMdd") + ".log"), szLogText);

            }
            catch (Exception exp)
            {
                // This fallback write has no catch of its own, so a failure here reaches the
                // caller.
                File.AppendAllText(Path.Combine(szLogFile, "LorneTo.TXT"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " Err:" + exp.Message);
            }
        }

        /// <summary>
        /// Pruning starts only above 30 matching files, and each call deletes at most one: the file
        /// with the oldest creation time, if it is more than 30 days old. With 32 files whose
        /// oldest was created 45 days ago, that file goes; if all are newer, none is picked and
        /// nothing is deleted.
        /// </summary>
        public void CheckFilesDate()
        {
            string szOldFile;
            string dir;
            double dLastWrite;
            double dRetentationPeriod = 30;
            
            dir = szLogFolder;
            try
            {
                string[] files = System.IO.Directory.GetFiles(dir, "LorneTo*.log");

                if (files.Count() <= dRetentationPeriod)
                    return;

                szOldFile = "";
                dLastWrite = dRetentationPeriod;

                for (int i = 0; i < files.Length; i++)
                {
                    var dtLastWrite = new FileInfo(files[i]).CreationTime;
                    var Ts = DateTime.Now.Subtract(dtLastWrite);
                    if (Ts.TotalDays > dLastWrite)
                    {
                        dLastWrite = Ts.TotalDays;
                        szOldFile = files[i].ToString();
                    }
                }

                if (File.Exists(szOldFile))
                {
                    File.Delete(szOldFile);
                }
            }
            catch (Exception exp)
            {
                File.AppendAllText(Path.Combine(dir, "LorneTo.TXT"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " Err:" + exp.Message);
            }
        }

    }
}
