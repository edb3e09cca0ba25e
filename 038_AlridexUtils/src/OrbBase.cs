/*
 * Accepts command strings through a Listener on one pool thread, queues and acknowledges each one,
 * while a second pool thread drains the queue. That second thread turns each string into messages
 * with CommandProcessor and runs them, waiting, on the dispatcher of the thread that built the
 * object. The threads share the queue under a lock, a manual-reset wait handle that signals
 * pending data, and flags for running, INIT done and a requested disconnect. An INIT message
 * stores the Command element the property readers use, fills the shared settings and calls the
 * init hooks. Subclasses override the virtual hooks, and when no client connects in time the
 * process exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Threading;
using taldero.Module;
using Alridex.Messages.ORB;
using System.Xml.XPath;

namespace Alridex.Utils
{
    public class OrbBase
    {
        /// <summary>
        /// Captured on the constructing thread; every handler runs there, so that thread must keep
        /// running its dispatcher loop or the command thread blocks for good inside
        /// InvokeOnDispatcher.
        /// </summary>
        protected Dispatcher dispatcher;
        private readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.MODULE_ALRIDEX_COMMON);
        public string _DataDir = null;
        private static readonly string PortParameter = "-port=";
        private static readonly string DataDirParameter = "-dataDir=";
        private static readonly string OutputDirParameter = "-output=";
        private static readonly string posDBDirParameter = "-posDbLogDir=";
        private static readonly string serviceNameParameter = "-serviceName=";

        private AlridexSettings baseSettings;

        private bool _ListenerRunning = false;
        /// <summary>
        /// Command element of the latest INIT document, null until one arrives; IsProperty and
        /// GetPropertyValue require it to be set.
        /// </summary>
        private XElement command = null;
        public Listener _Listener;
        public int _IPPort = 225;

        /// <summary>
        /// Manual reset, so it stays signaled while the queue may hold strings and the command loop
        /// can take several per wake; only that loop resets it, under the queue lock and only with
        /// the queue empty.
        /// </summary>
        private EventWaitHandle waitForMessageHandle;
        Queue<string> receivedDataQueue;
        /// <summary>
        /// Set after the first INIT has been handled; from then on the listener keeps at most one
        /// pending string.
        /// </summary>
        bool initProcessed;
        /// <summary>
        /// Set by the command loop when handling throws; the listener thread drops the current
        /// client after its next acknowledgment and clears it.
        /// </summary>
        bool disconnectListener;

        public string _OutputDir = null;   // ALRIDEX Output Location
        public string _posDBDir = null;    // POSDB Events Location
        public string _serviceName = null; // Service Name

        /// <summary>
        /// Parses the arguments, starts logging, captures the dispatcher and starts the listener
        /// and command threads, in that order. Any failure here, such as a non-numeric -port=
        /// value, is logged as fatal and ends the process with exit code 0.
        /// </summary>
        public OrbBase(string[] args, AlridexSettings _baseSettings, string logSuffix)
        {
            baseSettings = _baseSettings;

            try
            {
                ParsingParameters(args);
                if (_DataDir != null)
                {                    
                    // Log id example: -posDbLogDir=C:\logs\ with -serviceName=svc gives
                    // C:\logs\svc_; a missing option adds nothing, since C# concatenates a null
                    // string as empty.
                    String proc_id = _posDBDir + _serviceName + "_";                    
                    talderoModule.talderoModuleInitialize(_DataDir, proc_id, _OutputDir);
                }

                dispatcher = Dispatcher.CurrentDispatcher;

                waitForMessageHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
                receivedDataQueue = new Queue<string>();

                _ListenerRunning = true;
                ThreadPool.QueueUserWorkItem(new WaitCallback(StartListener), this);
                ThreadPool.QueueUserWorkItem(ProcessCommand, this);
            }
            catch (Exception e)
            {
                _log.Fatal(string.Format("Not possible to initialize ORB class. Error {0}", e.Message));
                Environment.Exit(0);
            }
        }
        ~OrbBase()
        {
            talderoModule.talderoModuleFinalize();
        }

        /// <summary>
        /// Every argument is tested against every prefix, ignoring case, so a later occurrence of
        /// an option overwrites an earlier one and unmatched arguments are ignored. Example:
        /// -dataDir=C:\data becomes C:\data\ with one trailing backslash.
        /// </summary>
        private void ParsingParameters(string[] args)
        {
            foreach (string s in args)
            {
                if (string.Compare(s, 0, posDBDirParameter, 0, posDBDirParameter.Length, true) == 0) //CaseInsensitive
                {
                    _posDBDir = s.Substring(posDBDirParameter.Length, s.Length - posDBDirParameter.Length);
                }
                if (string.Compare(s, 0, PortParameter, 0, PortParameter.Length, true) == 0) //CaseInsensitive
                {
                    _IPPort = Int32.Parse(s.Substring(PortParameter.Length, s.Length - PortParameter.Length));
                }
                if (string.Compare(s, 0, DataDirParameter, 0, DataDirParameter.Length, true) == 0) //CaseInsensitive
                {
                    _DataDir = s.Substring(DataDirParameter.Length, s.Length - DataDirParameter.Length);
                    if (_DataDir.EndsWith("\""))
                    {
                        _DataDir = _DataDir.Remove(_DataDir.Length - 1);
                    }
                    if (!(_DataDir.EndsWith("\\")))
                    {
                        _DataDir += "\\";
                    }
                    // An output option embedded in the data dir value is taken as the output dir,
                    // and the data dir keeps only the text before it, with one trailing backslash.
                    // Index 0 is excluded, since the value never starts with the option itself.
                    int indexOutput = _DataDir.IndexOf(OutputDirParameter);
                    if (indexOutput > 0)
                    {
                        // Example: -dataDir=C:\data -output=D:\out" becomes C:\data
                        // -output=D:\out\ after the quote and backslash steps, yielding output
                        // D:\out\ and data dir C:\data\. This match is case-sensitive, unlike the
                        // standalone options.
                        _OutputDir = _DataDir.Substring(indexOutput + OutputDirParameter.Length, _DataDir.Length - (indexOutput + OutputDirParameter.Length));
                        if (_OutputDir.EndsWith("\""))
                        {
                            _OutputDir = _OutputDir.Remove(_OutputDir.Length - 1);
                        }
                        _DataDir = _DataDir.Substring(0, indexOutput).TrimEnd(' ', '"', '\\') + "\\";
                    }
                }
                if (string.Compare(s, 0, OutputDirParameter, 0, OutputDirParameter.Length, true) == 0) //CaseInsensitive
                {
                    _OutputDir = s.Substring(OutputDirParameter.Length, s.Length - OutputDirParameter.Length);
                    if (_OutputDir.EndsWith("\""))
                    {
                        _OutputDir = _OutputDir.Remove(_OutputDir.Length - 1);
                    }
                }
                if (string.Compare(s, 0, serviceNameParameter, 0, serviceNameParameter.Length, true) == 0) //CaseInsensitive
                {
                    _serviceName = s.Substring(serviceNameParameter.Length, s.Length - serviceNameParameter.Length);
                }
            }
        }
        /// <summary>
        /// Sends through whichever listener the listener thread holds and returns Send's result;
        /// that field is null from a teardown until the next listener is created.
        /// </summary>
        protected bool SendKeyCommand(string payload)
        {
            string keyCommand = CommandProcessor.GenerateKeyCommand(payload);
            return (_Listener.Send(keyCommand, 10000));
        }
        protected bool SendSoftBumpbarCommand(string payload)
        {
            string keyCommand = CommandProcessor.GenerateSoftBumpbarCommand(payload);
            return (_Listener.Send(keyCommand, 10000));
        }
        protected virtual void InititlizeOrb()
        {

        }
        /// <summary>
        /// Receives the whole INIT document after ParseBaseSettings has run; like the other hooks
        /// it runs on the dispatcher thread, and the command loop discards every hook's returned
        /// string.
        /// </summary>
        protected virtual string OnInitCommand(XDocument doc)
        {
            return "";
        }
        protected virtual string OnHomeCommand(CommandMessage msg)
        {
            return "";
        }
        protected virtual string OnRefreshCommand(CommandMessage msg)
        {
            return "";
        }
        protected virtual string OnKeepAliveCommand(CommandMessage msg)
        {
            return "";
        }
        /// <summary>
        /// Gets every type the switch does not name, which includes ORDER and UNKNOWN.
        /// </summary>
        protected virtual string OnUnknownCommand(CommandMessage msg)
        {
            return "";
        }
        /// <summary>
        /// Consumer loop: takes one string per pass, converts it with a new CommandProcessor on the
        /// shared settings and runs the resulting messages on the dispatcher. A handler exception
        /// is logged and becomes a disconnect request; the loop goes on.
        /// </summary>
        void ProcessCommand(object state)
        {
            while (_ListenerRunning)
            {
                try
                {
                    waitForMessageHandle.WaitOne();
                    // The listener thread also signals on each teardown, so this check lets the
                    // loop end once running is cleared.
                    if (!_ListenerRunning)
                        break;

                    string data = null;
                    lock (receivedDataQueue)
                    {
                        if (receivedDataQueue.Count > 0)
                        {
                            data = receivedDataQueue.Dequeue();
                        }
                        else
                        {
                            // Resetting under the lock the listener enqueues under means no string
                            // is missed: either it is already queued and this branch is not taken,
                            // or its enqueue and Set come after this Reset.
                            waitForMessageHandle.Reset();
                        }
                    }
                    if (data == null)
                        continue;

                    CommandProcessor cmdProc = new CommandProcessor(baseSettings);

                    List<CommandMessage> msgs = cmdProc.ProcessCommand(data);
                    if (msgs != null)
                    {
                        // All messages from one string run in a single dispatcher call, in list
                        // order, while this thread waits.
                        InvokeOnDispatcher(delegate
                        {
                            foreach (CommandMessage msg in msgs)
                            {
                                switch (msg.Type)
                                {
                                    case MessageType.INIT: // Init command
                                        _log.Debug("Init received");

                                        // Get the <COMMAND> element
                                        command = msg.doc.XPathSelectElement("./ALRIDEX/Command");
                                        // ParseBaseSettings reads from command, so the XPath must
                                        // run first; a document without that element leaves
                                        // command null, the reads throw, and the catch below turns
                                        // that into a disconnect request.
                                        ParseBaseSettings(msg.doc);
                                        OnInitCommand(msg.doc);

                                        InititlizeOrb();

                                        initProcessed = true;
                                        break;
                                    case MessageType.HOME: // Home                        
                                        _log.Debug("HOME received");
                                        OnHomeCommand(msg);
                                        break;
                                    case MessageType.REFRESH: // Refresh                        
                                        _log.Debug("REFRESH received");
                                        OnRefreshCommand(msg);
                                        break;
                                    case MessageType.KEEPALIVE: // KeepAlive                        
                                        _log.Debug("KeepAlive received");
                                        OnKeepAliveCommand(msg);
                                        break;
                                    default:
                                        _log.Debug("Unknown command received " + msg.strType);
                                        OnUnknownCommand(msg);
                                        break;
                                }
                            }
                        });
                    }
                }
                catch (Exception e)
                {
                    _log.Error("Exception found: " + e.Message);
                    disconnectListener = true;
                }
            }
        }

        /// <summary>
        /// Runs the action on the dispatcher thread and waits for it, like Dispatcher.Invoke at Send
        /// priority; an exception is thrown again here. Mono's WindowsBase only queues (BeginInvoke)
        /// and never returns from a cross-thread Invoke.
        /// </summary>
        private void InvokeOnDispatcher(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEvent(false))
            {
                dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)delegate
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.WaitOne();
            }
            // The handler's exception surfaces on the calling thread, so ProcessCommand's catch
            // handles it.
            if (error != null)
                throw error;
        }

        /// <summary>
        /// Producer loop: builds a listener on the configured port, serves one client at a time,
        /// and for each string queues it, signals the command loop and acknowledges it. A data or
        /// acknowledgment timeout, or an exception, rebuilds the listener; an accept timeout ends
        /// the process.
        /// </summary>
        void StartListener(object state)
        {
            OrbBase orb = state as OrbBase;
            if (orb == null)
                return;

            while (_ListenerRunning)
            {
                try
                {
                    _log.Debug("Creating listener");
                    _Listener = new Listener();
                    _Listener.Start(orb._IPPort);

                    while (_Listener.isReady())
                    {
                        if (!_Listener.isConnected())
                        {
                            _log.Debug("Waiting Connections");
                            // No client within this wait stops both loops: the break leads to
                            // teardown, the outer loop ends and the process exits.
                            if (!_Listener.AcceptConnection(15 * 1000))
                            {
                                _log.Debug("Waiting connections timeout - let's close the UI");
                                _ListenerRunning = false;
                                break;
                            }
                        }

                        _log.Debug("Waiting data");
                        Stopwatch s = new Stopwatch();
                        s.Start();

                        // A client that sends nothing within this wait loses its connection, since
                        // the break rebuilds the listener from scratch.
                        var data = _Listener.GetData(10 * 1000);

                        if (data == null)
                        {
                            _log.Error("Timeout while receiving data\n");
                            break;
                        }

                        _log.Debug("Command received: " + data + "\n");
                        lock (receivedDataQueue)
                        {
                            // Once INIT has run, older unhandled strings are dropped so only the
                            // newest is handled; before that every string is kept, so an INIT
                            // queued behind others still runs.
                            if (initProcessed)
                            {
                                receivedDataQueue.Clear();
                            }
                            receivedDataQueue.Enqueue(data);
                        }
                        waitForMessageHandle.Set();

                        // The acknowledgment follows queuing, not handling, so it does not report
                        // whether the handlers succeeded.
                        var ackCommand = CommandProcessor.GenerateAckCommand("");
                        if (!_Listener.Send(ackCommand, 10 * 1000))
                        {
                            _log.Error("Timeout while sending data\n");
                            break;
                        }

                        // A handler failure reported by the command loop drops the client here;
                        // the next pass finds no connection and waits for a new one.
                        if (disconnectListener)
                        {
                            disconnectListener = false;
                            _Listener.Disconnect();
                        }
                        
                        s.Reset();
                        s.Start();
                    }
                }
                catch (Exception e)
                {
                    _log.Error("Exception found: " + e.Message);
                }
                finally
                {
                    try
                    {
                        _Listener.Disconnect();
                        _Listener.Stop();
                    }
                    catch
                    {
                    }
                    _Listener = null;

                    // Wakes the command loop so it can see a cleared running flag and exit.
                    waitForMessageHandle.Set();
                }
            }

            _log.Debug("Stopped listening, closing UI");
            // let's close everything for ALRIDEX. ALRIDEX can make the startup when it needs to work again.
            Environment.Exit(0);
        }

        /// <summary>
        /// Parses AlridexConfiguration  
        /// </summary>
        private void ParseBaseSettings(XDocument doc)
        {
            // Each setting comes from the INIT Command element, falling back to the literal
            // default when the property is missing, has no value attribute or fails conversion; a
            // DesiredFrameRateProperty of abc gives 30.
            baseSettings.DesiredFrameRateProperty = GetPropertyValue<int>("DesiredFrameRateProperty", "30");
            baseSettings.DesiredScreenIndex = GetPropertyValue<int>("DesiredScreenIndex", "0");
            baseSettings.ShowMouseCursor = GetPropertyValue<bool>("ShowMouseCursor", "false");
            baseSettings.Width = GetPropertyValue<int>("Width", "1024");
            baseSettings.Height = GetPropertyValue<int>("Height", "768");
            baseSettings.OrderIDDigits = GetPropertyValue<int>("OrderIDDigits", "2");
            baseSettings.RegisterMapping = GetPropertyValue<string>("RegisterMapping", "2");

            //SPLITS THE STRING   
            string info = null;

            // An absent property gives an empty list; otherwise the value is split on |, so 1|3
            // gives two entries, while an empty or missing value gives one empty entry, which
            // still makes the count non-zero for Util.IsTableServiceOrder.
            if (IsProperty("tableServiceOrdersToDisplayOnORB"))
                info = GetPropertyValue<string>("tableServiceOrdersToDisplayOnORB", "");

            baseSettings.TableServiceOrdersToDisplayOnOrb = (info == null) ? new List<string>() : info.Split('|').ToList();
        }

        protected bool IsProperty(string propertyName)
        {
            return (command.Elements().FirstOrDefault(e =>
            {
                var xAtt = e.Attribute("name");
                return (xAtt != null && xAtt.Value.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
            }) != null);
        }
        /// <summary>
        /// Takes the first child whose name attribute matches ignoring case. Example: name=Width
        /// with value=800 gives 800; no such child, no value attribute or value=abc gives 1024. A
        /// default that fails conversion lets the exception escape.
        /// </summary>
        protected T GetPropertyValue<T>(string propertyName, string defaultValue)
        {
            var element = command.Elements().FirstOrDefault(e =>
            {
                var xAtt = e.Attribute("name");
                return (xAtt != null && xAtt.Value.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
            });
            if (element == null)
            {
                _log.Info(string.Format("Setting default value {0} to a property {1}", defaultValue, propertyName));
                return Util.ConvertFromType<T>(defaultValue);
            }
            try
            {
                var xAtt = element.Attribute("value");
                return Util.ConvertFromType<T>((xAtt != null) ? xAtt.Value : defaultValue);
            }
            catch
            {
                _log.Info(string.Format("Setting default value {0} to a property {1}", defaultValue, propertyName));
                return Util.ConvertFromType<T>(defaultValue);
            }
        }
    }
}
