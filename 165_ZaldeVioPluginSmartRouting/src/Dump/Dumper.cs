/*
 * Records nested processing events per order item as a tree of timings, inputs and outputs, and
 * emits each finished tree as one line of JSON. StartEvent and EndEvent must be called in matched
 * pairs for the same orderKey and subOrderId. Each start pushes onto a per-key stack and becomes a
 * child of the event already open, and each end pops one. Only when the outermost event ends is
 * the tree serialized, written to the trace and, with file dumping enabled, appended to a
 * per-order text file. Both calls catch any exception and log it at debug level instead of passing
 * it on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ZaldeVio.Extension.SmartRouting.DumpUi;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Plugin.SmartRouting.Dump
{
    [Export(typeof(IDumper))]
    internal class Dumper : IDumper, IDisposable
    {
        /// <summary>
        /// UTF-8 without a byte order mark, so new dump files start without a BOM.
        /// </summary>
        private static readonly Encoding Encoding = new UTF8Encoding(false);

        /// <summary>
        /// Static, so file appends are serialized across every Dumper instance in the process, not
        /// only within one instance.
        /// </summary>
        private static object locker = new object();

        private readonly ITrace _trace;
        private readonly ILogger _log;
        private readonly bool _dumpEnabled;
        private readonly IDumpUi _dumpUi;
        private readonly JsonSerializerSettings _jsonSettings;
        private readonly JsonSerializer _jsonSerializer;
        private readonly string _outputFolder;
        
        /// <summary>
        /// Open events keyed by order key and sub-order id, where the top of each stack is the
        /// innermost open event. An entry is removed once its outermost event ends, and all access
        /// locks this dictionary.
        /// </summary>
        private readonly IDictionary<Tuple<string, int>, Stack<DumpEvent>> _currentDumps
            = new Dictionary<Tuple<string, int>, Stack<DumpEvent>>();

        [ImportingConstructor]
        public Dumper(ITrace trace, ILogger log, ISystemProperties systemProperties, IDumpUi dumpUi)
        {
            _trace = trace;
            _log = log;
            _dumpUi = dumpUi;
            
            // Both switches default to off; with file dumping and tracing both off, StartEvent and
            // EndEvent return at once and record nothing.
            _dumpEnabled = systemProperties.Get("SmartRouting.EnableDump", false);
            var dumpUiEnabled = systemProperties.Get("SmartRouting.EnableDumpUi", false);

            // The settings serialize the finished DumpEvent and the serializer converts inputs and
            // outputs; both write enums as names and emit unindented JSON, so each event tree fits
            // on one line.
            _jsonSettings = new JsonSerializerSettings { Formatting = Formatting.None };
            _jsonSettings.Converters.Add(new StringEnumConverter());
            _jsonSerializer = new JsonSerializer {Formatting = Formatting.None};
            _jsonSerializer.Converters.Add(new StringEnumConverter());

            var zaldevioInstallationFolder = systemProperties.Get(DefaultSystemProperties.OutputFolder, (string)null);
            // Dumps go to temp/SmartRoutingDumps under the configured output folder, and the
            // folder is created only when file dumping is enabled.
            _outputFolder = Path.Combine(zaldevioInstallationFolder, "temp", "SmartRoutingDumps");
            if (_dumpEnabled && !Directory.Exists(_outputFolder))
            {
                Directory.CreateDirectory(_outputFolder);
            }

            if (dumpUiEnabled)
            {
                _dumpUi.Open();
            }
        }

        public void StartEvent(string orderKey, int subOrderId, string eventType, object input)
        {
            try
            {
                if (!_dumpEnabled && !_trace.IsEnabled)
                {
                    return;
                }

                var key = Tuple.Create(orderKey, subOrderId);
                lock (_currentDumps)
                {
                    Stack<DumpEvent> stack;
                    if (!_currentDumps.TryGetValue(key, out stack))
                    {
                        stack = new Stack<DumpEvent>();
                        _currentDumps.Add(key, stack);
                    }

                    var e = new DumpEvent
                    {
                        OrderKey = orderKey,
                        SubOrderId = subOrderId,
                        Type = eventType,
                        StartTime = DateTime.UtcNow,
                        Stopwatch = Stopwatch.StartNew(),
                        Input = ToJToken(input)
                    };

                    // An event started while another is open for the same key becomes its child:
                    // starting A then B puts B in A.SubEvents and leaves B on top of the stack.
                    if (stack.Count > 0)
                    {
                        stack.Peek().SubEvents.Add(e);
                    }

                    stack.Push(e);
                }
            }
            catch (Exception e)
            {
                _log.WriteDebug("Error on Dumper.StartEvent", e);
            }
        }

        public void EndEvent(string orderKey, int subOrderId, object output, string log)
        {
            try
            {
                if (!_dumpEnabled && !_trace.IsEnabled)
                {
                    return;
                }

                var key = Tuple.Create(orderKey, subOrderId);
                DumpEvent e;
                string json;
                lock (_currentDumps)
                {
                    Stack<DumpEvent> stack;
                    if (!_currentDumps.TryGetValue(key, out stack) ||
                        stack.Count == 0)
                    {
                        // An end with no matching open event is ignored.
                        return;
                    }

                    e = stack.Pop();
                    e.Duration = e.Stopwatch.Elapsed;
                    // Duration is captured before the stopwatch is dropped from the event.
                    e.Stopwatch = null;
                    e.Output = ToJToken(output);
                    e.Log = log;

                    // Inner events stay attached to their parent and are emitted only with the
                    // outermost one.
                    if (stack.Count != 0)
                    {
                        return;
                    }

                    _currentDumps.Remove(key);
                }

                // Serialization and output run outside the lock, since the popped tree is no
                // longer reachable from the dictionary.
                json = JsonConvert.SerializeObject(e, _jsonSettings);

                _trace.Write(json);

                if (_dumpEnabled)
                {
                    DumpToFile(orderKey, json);   
                }
            }
            catch (Exception e)
            {
                _log.WriteDebug("Error on Dumper.EndEvent", e);
            }
        }

        private JToken ToJToken(object input)
        {
            if (input == null)
            {
                return null;
            }
            return JToken.FromObject(input, _jsonSerializer);
        }

        private void DumpToFile(string orderKey, string json)
        {
            lock (locker)
            {
                // Characters invalid in file names become underscores, so every event tree of one
                // order appends to the same file, e.g. key a/b writes to a_b.txt.
                var fileName = Path.GetInvalidFileNameChars().Aggregate(orderKey, (current, c) => current.Replace(c, '_'));

                using (var file = new StreamWriter(
                    File.Open(Path.Combine(_outputFolder, fileName + ".txt"), FileMode.Append, FileAccess.Write),
                    Encoding))
                {
                    file.WriteLine(json);
                }
            }
        }

        public void Dispose()
        {
            // The dump UI is closed and unloaded only when file dumping is enabled.
            if (!_dumpEnabled)
            {
                return;
            }
            _dumpUi.Close();
            _dumpUi.Unload();
        }
    }

    /// <summary>
    /// One node of an event tree; only DataMember properties are serialized, so Stopwatch never
    /// appears in the JSON.
    /// </summary>
    [DataContract]
    public class DumpEvent
    {
        [DataMember]
        public string OrderKey { get; set; }

        [DataMember]
        public int SubOrderId { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public TimeSpan Duration { get; set; }

        [DataMember]
        public JToken Input { get; set; }

        [DataMember]
        public JToken Output { get; set; }

        [DataMember]
        public string Log { get; set; }

        [DataMember]
        public IList<DumpEvent> SubEvents { get; set; }

        public Stopwatch Stopwatch { get; set; }

        public DumpEvent()
        {
            SubEvents = new List<DumpEvent>();
        }
    }
}
