/*
 * Finds log-file state for FileTraceListener: the first registered listener without a filter, and
 * the newest rotated log file matching a listener's base name.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TestHarness.Log
{
    public class FileTraceListenerHelper
    {
        public static FileTraceListener GetListenerForAllLogs()
        {
            foreach (TraceListener listener in Trace.Listeners)
            {
                // With no filter, this listener takes every event type.
                if (((listener.Filter == null)
                    && (listener is FileTraceListener)))
                {
                     return listener as FileTraceListener;
                }
            }
            return null;
        }

        public static string GetLastLogFile(FileTraceListener litener)
        {
            string directory = Path.GetDirectoryName(litener.InitializeData);
            string baseName = Path.GetFileNameWithoutExtension(litener.InitializeData) + "*";
            string fileName = Path.GetFileName(litener.InitializeData);

            if(string.IsNullOrEmpty(directory))
            {
                // For a bare relative name, removing it from its full path leaves the current
                // directory.
                directory = Path.GetFullPath(litener.InitializeData).Replace(litener.InitializeData, "");
            }

            string[] logFiles = Directory.GetFiles(directory, baseName, SearchOption.TopDirectoryOnly);

            if (logFiles.Length > 0)
                return logFiles.OrderBy(p => p.Length).ThenBy(p => p).Last();
            
            // No matching file yet, so the base path is used.
            return litener.InitializeData;
        }
    }
}
