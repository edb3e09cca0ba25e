using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace TestHarness.Log
{
    public class FileTraceListener : TraceListener
    {
        public string InitializeData { get; set; }

        private FileStream stream;

        public FileTraceListener() { }

        public FileTraceListener(string initializeData)
        {
            if (Path.IsPathRooted(initializeData))
            {
                this.InitializeData = initializeData;
            }
            else
            {
                //if it is not a full path then use the working director of the executable and combine with the
                // initalizeData as a relative path to create a full path
                string executable = Assembly.GetEntryAssembly().Location;
                // Removing the executable's file name leaves its folder, which relative log paths
                // are resolved against.
                string workingDirectory = Path.GetFullPath(executable.Replace(Path.GetFileName(executable), ""));
                this.InitializeData = Path.Combine(workingDirectory, initializeData);
            }

            //check to see if directory exists for log file name
            string directory = Path.GetDirectoryName(Path.GetFullPath(this.InitializeData));

            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            //enstablish a stream for writing log file data
            stream = File.Open(FileTraceListenerHelper.GetLastLogFile(this), FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>
        /// Gets the user defined maximum log file size in kb
        /// </summary>
        public long MaxFileSize
        {
            // A missing or non-numeric maxFileSize attribute falls back to 5000 kb.
            get
            {
                long maxFileSize;
                // if Attributes equals null the maxFileSize value was not overridden in the config file
                if (Attributes["maxFileSize"] != null && long.TryParse(Attributes["maxFileSize"], out maxFileSize))
                {
                    return maxFileSize;
                }
                return 5000;
            }
        }

        /// <summary>
        /// Get the max files a user can specify for the trace listener
        /// </summary>
        public long MaxFiles
        {
            // A missing or non-numeric maxFiles attribute falls back to 10 files.
            get
            {
                long maxFiles;
                // if Attributes equals null the maxFiles value was not overridden in the config file
                if (Attributes["maxFiles"] != null && long.TryParse(Attributes["maxFiles"], out maxFiles))
                {
                    return maxFiles;
                }
                return 10;
            }
        }

        /// <summary>
        /// Lists the only attributes the base class accepts from config, so MaxFileSize and
        /// MaxFiles can read them.
        /// </summary>
        protected override string[] GetSupportedAttributes()
        {
            return new string[] { "maxFileSize", "maxFiles" };
        }

        public override void Write(string message)
        {
            Semaphore semaphore;

            //check to see if a write is underway on the file
            try
            {
                // The semaphore is named after the log file name, so every process writing to the
                // same file name shares one lock.
                semaphore = Semaphore.OpenExisting(Path.GetFileName(this.InitializeData));
                semaphore.WaitOne();
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // Created with zero free slots, so the creator holds the lock until the Release at
                // the end of this write.
                semaphore = new Semaphore(0, 1, Path.GetFileName(this.InitializeData));
            }

            StreamWriter sw = null;
            try
            {
                //check to see if the file size is greater than the max allowed or not. If so, 
                // close the filestream on the current log and open a new filestream on the next log
                if (stream.Length / 1024 >= this.MaxFileSize)
                {
                    string logFileName = GetNextFileName();
                    stream.Close();
                    // The stream is opened read only, and writes go through a separate StreamWriter on
                    // its path, so this stream mainly tracks the current file's name and length.
                    stream = File.Open(logFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                }
            
                // Append mode adds to the end of the current file instead of overwriting it.
                sw = new StreamWriter(stream.Name, true);
                sw.Write(message);
                sw.Flush();
            }
            finally
            {
                if (sw != null)
                    sw.Close();
                // Release must run after the writer is closed so the next writer sees the flushed
                // file.
                semaphore.Release();
            }
        }

        public override void WriteLine(string message)
        {
            Semaphore semaphore;

            //check to see if a write is underway on the file
            try
            {
                semaphore = Semaphore.OpenExisting(Path.GetFileName(this.InitializeData));
                semaphore.WaitOne();
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                semaphore = new Semaphore(0, 1, Path.GetFileName(this.InitializeData));
            }
            
            StreamWriter sw = null;
            try
            {
                //check to see if the file size is greater than the max allowed or not. If so, 
                // close the filestream on the current log and open a new filestream on the next log
                if (stream.Length / 1024 >= MaxFileSize)
                {
                    string logFileName = GetNextFileName();
                    stream.Close();
                    stream = File.Open(logFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                }

                sw = new StreamWriter(stream.Name, true);
                sw.WriteLine(message);
                sw.Flush();
            }
            finally
            {
                if (sw != null)
                    sw.Close();
                semaphore.Release();
            }
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            if (this.Filter == null || this.Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
            {
                // Lines take the form "date time; thread id; event type; message".
                this.WriteLine(string.Format("{0}; {1}; {2}; {3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), eventCache.ThreadId, eventType, message));
            }
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            // The filter is passed the unformatted string, and args are substituted only after it
            // passes.
            if (this.Filter == null || this.Filter.ShouldTrace(eventCache, source, eventType, id, format, null, null, null))
            {
                this.WriteLine(string.Format("{0}; {1}; {2}; {3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), eventCache.ThreadId, eventType, string.Format(format, args)));
            }
        }

        private string GetNextFileName()
        {
            string directory = Path.GetDirectoryName(this.InitializeData);
            string baseName = Path.GetFileNameWithoutExtension(this.InitializeData) + "*";
            string fileName = Path.GetFileName(this.InitializeData);
            string[] logFiles;

            //go get the logFiles in the current directory based if a director was given or not
            if (String.IsNullOrEmpty(directory))
            {
                logFiles = Directory.GetFiles(Path.GetFullPath(this.InitializeData).Replace(this.InitializeData, ""), baseName,
                    SearchOption.TopDirectoryOnly);
            }
            else
            {
                logFiles = Directory.GetFiles(directory, baseName, SearchOption.TopDirectoryOnly);
            }

            //order the log files
            logFiles = logFiles.OrderBy(p => p.Length).ThenBy(p => p).ToArray();

            // The highest sorted file sets the number, so "log3.txt" leads to "log4.txt", and the
            // unnumbered "log.txt" counts as 0.
            int fileNumber = getFileNumber(Path.GetFileName(logFiles[logFiles.Length - 1]));

            // When the count has reached MaxFiles, the first file in sort order is deleted before
            // the next one is made.
            if (logFiles.Length >= MaxFiles)
            {
                File.Delete(logFiles[0]);
            }

            // The number goes between the base name and the extension, for example "trace.log"
            // becomes "trace5.log".
            string nextFileName = Path.GetFileNameWithoutExtension(fileName) +
                                  (fileNumber + 1).ToString() +
                                  fileName.Replace(Path.GetFileNameWithoutExtension(fileName), "");


            return Path.Combine(directory, nextFileName);
        }

        private int getFileNumber(string file)
        {
            string fileName = Path.GetFileNameWithoutExtension(this.InitializeData);
            string stripfile = file.Replace(fileName, "");
            // The text left between the base name and the last dot is the file number.
            string number = (stripfile.Substring(0, stripfile.LastIndexOf('.')));

            // An empty remainder means the unnumbered base file, which counts as number 0.
            if (string.IsNullOrEmpty(number))
                return 0;
            return Convert.ToInt32(number);
        }
    }
}
