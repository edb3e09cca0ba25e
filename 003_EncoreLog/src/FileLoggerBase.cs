/*
 * Provides the shared write path for file loggers. Subclasses supply the folder, the name, the
 * disable flag and a getCurrentLogStream that picks or rotates the stream. log appends one line to
 * that stream.
 */
using System;
using System.IO;
using System.Text;

namespace Encore.Log
{
    public abstract class FileLoggerBase : ILogImpl
    {
        object _lock = new object();
        public abstract string LogFileName
        {
            get;
            set;
        }

        public abstract string LogFolder
        {
            get;
            set;
        }
        public abstract bool LogDisable
        {
            get;
            set;
        }

        protected abstract FileStream getCurrentLogStream();

        /// <summary>
        /// Returns true without writing when disabled. The per-instance lock covers both stream
        /// selection and the write, so rotation and writing cannot interleave between threads on
        /// the same logger. Each line gets Environment.NewLine, is encoded with Encoding.Default
        /// and is flushed at once. Returns false when the stream is null or the write throws.
        /// </summary>
        public bool log(string stringToLog)
        {
            if(LogDisable)
                return true;
            lock (_lock)
            {
                FileStream fs = getCurrentLogStream();
                try
                {
                    if (fs != null)
                    {
                        stringToLog += Environment.NewLine;
                        byte[] logBytes = System.Text.Encoding.Default.GetBytes(stringToLog);
                        fs.Write(logBytes, 0, logBytes.Length);
                        fs.Flush();
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("");
                }
               return false;
            }
        }
    }
}
