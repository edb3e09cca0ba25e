using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// Writes the formatted entries to a file per day: {outputPath}/{node}/{yyyyMMdd}/ZaldeVio.log,
    /// or ZaldeVio.Debug.log when the "isDebug" attribute is "true" (the folder names are the ones
    /// LogPurge deletes). When the file reaches "maxSize" megabytes it is renamed with a number
    /// (ZaldeVio.1.log, ZaldeVio.2.log, ...) and a new file is begun.
    /// </summary>
    [ConfigurationElementType(typeof(CustomTraceListenerData))]
    public class CustomRollingFileTraceListener : CustomTraceListener
    {
        private const long BytesPerMegabyte = 1024 * 1024;
        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        private StreamWriter _writer;
        private string _currentPath;

        private string OutputPath => Attributes["outputPath"] ?? ".";

        private string Node => Attributes["node"] ?? string.Empty;

        private bool IsDebug => string.Equals(Attributes["isDebug"], "true", StringComparison.OrdinalIgnoreCase);

        private long MaxSizeInBytes
        {
            get
            {
                long megabytes;
                return long.TryParse(Attributes["maxSize"], NumberStyles.Integer, CultureInfo.InvariantCulture, out megabytes) && megabytes > 0
                    ? megabytes * BytesPerMegabyte
                    : long.MaxValue;
            }
        }

        private string BaseName => IsDebug ? "ZaldeVio.Debug" : "ZaldeVio";

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            var entry = data as LogEntry;
            WriteLine(entry != null && Formatter != null ? Formatter.Format(entry) : Convert.ToString(data, CultureInfo.InvariantCulture));
        }

        public override void Write(string message)
        {
            lock (this)
            {
                GetWriter().Write(message);
            }
        }

        public override void WriteLine(string message)
        {
            lock (this)
            {
                GetWriter().WriteLine(message);
            }
        }

        public override void Flush()
        {
            lock (this)
            {
                if (_writer != null)
                {
                    _writer.Flush();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this)
                {
                    CloseWriter();
                }
            }

            base.Dispose(disposing);
        }

        private StreamWriter GetWriter()
        {
            var folder = Path.Combine(OutputPath, Node, DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            var path = Path.Combine(folder, BaseName + ".log");

            if (_writer != null && (_currentPath != path || _writer.BaseStream.Length >= MaxSizeInBytes))
            {
                CloseWriter();
            }

            if (_writer == null)
            {
                Directory.CreateDirectory(folder);
                if (File.Exists(path) && new FileInfo(path).Length >= MaxSizeInBytes)
                {
                    RollOver(folder, path);
                }

                _writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Utf8) { AutoFlush = false };
                _currentPath = path;
            }

            return _writer;
        }

        private void RollOver(string folder, string path)
        {
            int number = 1;
            string rolledPath;
            while (File.Exists(rolledPath = Path.Combine(folder, "{0}.{1}.log".Fmt(BaseName, number))))
            {
                number++;
            }

            File.Move(path, rolledPath);
        }

        private void CloseWriter()
        {
            if (_writer != null)
            {
                _writer.Dispose();
                _writer = null;
            }
        }
    }
}
