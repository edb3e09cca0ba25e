/*
 * Loads a dump file holding one JSON-encoded DumpEvent per line, along with the file's metadata,
 * then stamps each event with the milliseconds elapsed since the event before it. FillContent
 * reads and parses the file, and ComputeTimeDiff walks the event tree depth first, sharing
 * previousStartTime across its recursive calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

using Newtonsoft.Json;

namespace ZaldeVio.Extension.SmartRouting.DumpUi.Model
{
    public class DumpFile
    {
        internal DumpEvent[] content;

        /// <summary>
        /// Start time of the last event visited during ComputeTimeDiff; it is null outside a walk,
        /// so each FillContent starts fresh.
        /// </summary>
        private DateTime? previousStartTime;
        public DumpFile()
            : this((FileInfo)null)
        {
        }
        
        /// <summary>
        /// new FileInfo throws for a null or empty path, so GetContent reports that case as a 500.
        /// </summary>
        public DumpFile(string fileName)
            : this(new FileInfo(fileName))
        {
        }
        
        public DumpFile(System.IO.FileInfo fileInfo)
        {
            if (fileInfo != null)
            {
                Name = Path.GetFileNameWithoutExtension(fileInfo.Name);
                FullName = fileInfo.FullName;
                DirectoryName = fileInfo.DirectoryName;
                CreationTime = fileInfo.CreationTime;
                LastWriteTime = fileInfo.LastWriteTime;
            }

            content = new DumpEvent[] { };
        }

        public DumpEvent[] Content
        {
            get { return content; }
            set { content = value; }
        }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string DirectoryName { get; set; }

        public DateTime CreationTime { get; set; }

        public DateTime LastWriteTime { get; set; }

        public WatcherChangeTypes ChangeType { get; set; }

        public string OldFullName { get; set; }

        public string OldName { get; set; }

        public void FillContent()
        {
            if (File.Exists(FullName))
            {
                string readText = string.Empty;
                using (var sr = new StreamReader(FullName))
                {
                    readText = sr.ReadToEnd();
                }

                if (string.IsNullOrEmpty(readText) == false)
                {
                    // Lines are split on the reading machine's newline sequence and blank lines
                    // are dropped; a line that is not valid JSON throws out of FillContent.
                    var lines = readText.Split(new[] { Environment.NewLine }, Int32.MaxValue, StringSplitOptions.RemoveEmptyEntries);
                    List<DumpEvent> list = new List<DumpEvent>();
                    foreach (var line in lines)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            var dumpEvent = DumpEvent.Parse(line);
                            list.Add(dumpEvent);
                            this.Content = list.ToArray();
                        }
                    }
                }
            }

            if (this.Content.Any())
            {
                ComputeTimeDiff(this.content);
            }
        }


        private void ComputeTimeDiff(DumpEvent[] dumpEvents)
        {
            if (dumpEvents == null)
            {
                throw new ArgumentNullException("dumpEvents");
            }

			foreach (var dumpEvent in dumpEvents)
			{
                if (this.previousStartTime.HasValue)
                {
                    var timeDiff = dumpEvent.StartTime.Subtract(this.previousStartTime.Value).TotalMilliseconds;
                    dumpEvent.TimeDiff = Math.Round(timeDiff, 1);
                }

                this.previousStartTime = dumpEvent.StartTime;

                // After the children, the parent's start time is restored, so the next sibling is
                // measured from its parent rather than from its last child. For example, A at 0 ms
                // with children B at 5 and C at 12, then D at 20, gives A 0, B 5, C 7 and D 20.
                if (dumpEvent.SubEvents.Any())
                {
                    this.ComputeTimeDiff(dumpEvent.subEvents);
                    this.previousStartTime = dumpEvent.StartTime;
                }
			}

            this.previousStartTime = null;
        }
    }
}
