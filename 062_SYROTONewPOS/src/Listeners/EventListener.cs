/*
 * Polls NewPOS for events on a background worker and hands each parsed event to a
 * BaseProcessMessage as async or sync. Until the UI-initialize workflow finish arrives, named
 * events other than the shared context are held in a queue, while sync events are only
 * acknowledged by id. That finish is processed first, then the queue is drained and the listener
 * switches to direct dispatch. Run starts the worker and blocks until the loop has begun, Running
 * stops the loop, and the last sync message id lives in static state on BaseProcessMessage.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Listeners.Interface;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Listeners
{
    internal sealed class EventListener : IDisposable
    {
        #region Private Members
        private readonly SocketCommunication _socketCommunication;
        private readonly TimeSpan _sampleTime;
        private readonly DispatcherTimer _timeout;
        /// <summary>
        /// Signalled at the start of worker_DoWork; Run waits on it so that it returns only once
        /// the polling thread is running.
        /// </summary>
        private ManualResetEvent _mreListenLoop = new ManualResetEvent(false);
        private BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Events held until UI initialization, in arrival order; used only from Process and
        /// ProcessQueue, which run on the worker thread.
        /// </summary>
        private readonly List<XDocument> _messagesQueue;
        /// <summary>
        /// Volatile because it is set on the worker thread. It starts true when the constructor's
        /// ignoreUI is true, and then nothing is ever queued.
        /// </summary>
        private volatile bool _isUIInitialized;
        private BaseProcessMessage _processManage;

        /// <summary>
        /// Checked before each polling pass; setting it false ends the loop once the current query
        /// and processing finish.
        /// </summary>
        public bool Running { get; set; }
        #endregion Private Members

        public EventListener(SocketCommunication socket, BaseProcessMessage processMessage, bool ignoreUI)
        {
            _socketCommunication = socket;
            _messagesQueue = new List<XDocument>();
            _sampleTime = TimeSpan.FromMilliseconds(250);
            _timeout = new DispatcherTimer();
            _timeout.Interval = TimeSpan.FromSeconds(20);
            _timeout.Tick += new EventHandler(_timeout_Tick);
            _processManage = processMessage;
            _isUIInitialized = ignoreUI;
        }

        public void Run()
        {
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerSupportsCancellation = true;
            Running = true;
            worker.RunWorkerAsync();
            // Blocks the caller until worker_DoWork sets the reset event.
            _mreListenLoop.WaitOne();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Declared outside the loop and cleared before each query, so a failed query leaves
            // no response to process.
            EventResponseMessage response = null;
            try
            {
                _mreListenLoop.Set();

                // Queries are issued back to back with no delay; a failed query is logged and the
                // loop simply queries again.
                while (Running)
                {
                    response = null;
                    try
                    {
                        response = _socketCommunication.QueryEvent(new EventQueryMessage(EventQueryType.Query));
                    }
                    catch (Exception ex)
                    {
                        SYROTO.Common.Logging.LogHelper.Log.ErrorFormat("Error receiving message from NewPOS: {0}", ex.ToString(), LogEventID.EventID.EventListenerReceiveMessageFailed);
                        Console.WriteLine("Error receiving message from NewPOS. Trying again.");
                    }

                    _timeout.Stop();
                    // Null or empty responses, including the null left by a failed query, are
                    // skipped.
                    if (response != null && !(string.IsNullOrEmpty(response.Content)))
                    {
                        LogHelper.Finest("NewPOSEventController - Processing receved messaged");
                        Process(response);
                        LogHelper.Finest("NewPOSEventController - Receved messaged processed");
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception reaching here ends the polling loop; it is logged and not rethrown.
                SYROTO.Common.Logging.LogHelper.Log.Error("Exception in EventListener loop: " + ex.Message, ex, LogEventID.EventID.EventListenerReceiveMessageFailed);
            }
        }

        void _timeout_Tick(object sender, EventArgs e)
        {
            throw new Exception("NewPOS has stopped responding.");
        }

        /// <summary>
        /// Removes an embedded CDATA StoreConfiguration block from the raw text before parsing,
        /// using the Substring offsets below. If either the opening or the closing marker is
        /// missing, the text is returned unchanged.
        /// </summary>
        private static string StripRCTConfiguration(string messageContent)
        {
            int start = messageContent.IndexOf("<![CDATA[<StoreConfiguration");
            if (start >= 0)
            {
                int end = messageContent.IndexOf("</StoreConfiguration>]]>");
                if (end >= 0)
                {
                    return messageContent.Substring(0, start - 1) + messageContent.Substring(end + "</StoreConfiguration>]]>".Length - 1);
                }
                else
                {
                    return messageContent;
                }
            }
            else
            {
                return messageContent;
            }
        }


        /// <summary>
        /// Static pass-throughs to the last sync message id kept by BaseProcessMessage, so every
        /// listener shares the same value.
        /// </summary>
        public static void RemoveLastSyncMessageId()
        {
            BaseProcessMessage.RemoveLastSyncMessageId();
        }

        public static string LastSyncMessageId()
        {
            return BaseProcessMessage.LastSyncMessageId;
        }

        private void Process(EventResponseMessage message)
        {
            try
            {
                // Configuration content is stripped before GetEncodedXmlString and parsing;
                // messages without an Event root or a type attribute are dropped silently.
                string messageXml = BaseProcessMessage.GetEncodedXmlString(StripRCTConfiguration(message.Content));
                XDocument xDocument = XDocument.Parse(messageXml);
                XElement eventElement = xDocument.Element(XmlConstants.Event);
                if (eventElement == null) return;

                XAttribute type = eventElement.Attribute(XmlConstants.Type);
                if (type == null) return;

                XAttribute name = eventElement.Attribute(XmlConstants.Name);
                XAttribute action = eventElement.Attribute(XmlConstants.Action);
                // Takes the holding path only before initialization and only for named events
                // other than the shared context. Shared-context events, unnamed events and
                // everything after initialization are dispatched directly below.
                if (!_isUIInitialized && name != null && name.Value.ToLowerInvariant() != "dat_sys_shared_context")
                {
                    switch (type.Value.ToLowerInvariant())
                    {
                        case "async":
                            // The initialize finish is processed first, then everything queued
                            // before it, and only then is the flag set and recorded in the
                            // session.
                            if (name != null && action != null && name.Value.ToLowerInvariant() == "ui_action_finish" && action.Value.ToLowerInvariant() == "WF_SYROTO_UIInitialize".ToLowerInvariant())
                            {
                                this._processManage.ProcessAsync(xDocument);
                                ProcessQueue();
                                Global.Session.Add(SessionVariables.IsUIInitialized, true);
                                this._isUIInitialized = true;
                            }
                            else
                            {
                                // Any other async event is held until initialization.
                                _messagesQueue.Add(xDocument);
                            }
                            break;
                        case "sync":
                            if (_isUIInitialized)
                            {
                                XAttribute id = eventElement.Attribute(XmlConstants.Id);
                                if (id != null)
                                {
                                    BaseProcessMessage.SetLastSyncMessageId(id.Value);
                                    NewPOSHelper.SendEventResponse(id.Value, "1");
                                }
                            }
                            else
                            {
                                //Received pending messages before processing
                                string payload = xDocument.Element(XmlConstants.Event).Element(XmlConstants.Payload).Value;
                                // A sync event arriving before initialization is not queued. The
                                // Event wrapped in its payload is parsed, and its id is stored as
                                // the last sync id and answered with "1".
                                string payloadXml = BaseProcessMessage.GetEncodedXmlString(StripRCTConfiguration(payload));
                                XDocument payloadDoc = XDocument.Parse(payloadXml);
                                XElement payloadEvent = payloadDoc.Element(XmlConstants.Event);
                                XAttribute attId = payloadEvent.Attribute(XmlConstants.Id);
                                if (attId != null)
                                {
                                    BaseProcessMessage.SetLastSyncMessageId(attId.Value);
                                    NewPOSHelper.SendEventResponse(attId.Value, "1");
                                }
                            }
                            break;
                        default:
                            // Events of any other type are held as well.
                            _messagesQueue.Add(xDocument);
                            break;
                    }
                }
                else
                {
                    // Once the screen has initialized, drains anything still queued before the
                    // current event, so queued events are processed before newer ones.
                    if (_isUIInitialized)
                        this.ProcessQueue();
                    // Events of types other than async or sync are dropped.
                    switch (type.Value.ToLowerInvariant())
                    {
                        case "async":
                            LogHelper.Finest("NewPOSEventController - Processing async message");
                            this._processManage.ProcessAsync(xDocument);
                            break;
                        case "sync":
                            LogHelper.Finest("NewPOSEventController - Processing sync message");
                            this._processManage.ProcessSync(xDocument);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and swallowed so that one bad message does not stop the
                // polling loop.
                SYROTO.Common.Logging.LogHelper.Log.ErrorFormat("[EVT] - Error processing message from NewPOS\n{0}", exception.ToString(), LogEventID.EventID.EventListenerProcessMessageFailed);
            }
        }

        /// <summary>
        /// Drains the held events. A backward pass finds the newest async ui_block or any
        /// ui_unblock and removes every older ui_block or ui_unblock, so only the latest blocking
        /// state survives. The rest are dispatched in arrival order and the queue is cleared.
        /// </summary>
        private void ProcessQueue()
        {
            if (_messagesQueue.Count > 0)
            {
                bool isAsync = false;
                // The pass walks a copy so that removals from _messagesQueue do not shift its
                // indices; Remove matches the same XDocument instance.
                List<XDocument> xmlMessages = new List<XDocument>(_messagesQueue);
                for (int i = xmlMessages.Count - 1; i >= 0; i--)
                {
                    XDocument xml = xmlMessages[i];
                    string nameAttributeValue = xml.Element(XmlConstants.Event).Attribute(XmlConstants.Name) != null ? xml.Element(XmlConstants.Event).Attribute(XmlConstants.Name).Value.ToLowerInvariant() : string.Empty;
                    if (isAsync)
                    {
                        if (nameAttributeValue == "ui_block" || nameAttributeValue == "ui_unblock")
                        {
                            _messagesQueue.Remove(xmlMessages[i]);
                        }
                    }
                    else
                    {
                        // Example: held [ui_block A, ui_unblock B, order C, async ui_block D] has
                        // D set the flag, then B and A are removed, leaving C then D to dispatch.
                        if ((xmlMessages[i].Element(XmlConstants.Event).Attribute(XmlConstants.Type).Value.ToLowerInvariant() == "async" && nameAttributeValue == "ui_block") || nameAttributeValue == "ui_unblock")
                        {
                            isAsync = true;
                        }
                    }
                }

                foreach (var message in _messagesQueue)
                {
                    // Held events go through the same ProcessAsync or ProcessSync calls as live
                    // ones; other types are skipped.
                    string eventType = message.Element(XmlConstants.Event).Attribute(XmlConstants.Type).Value.ToLowerInvariant();
                    switch (eventType)
                    {
                        case "async":
                            this._processManage.ProcessAsync(message);
                            break;
                        case "sync":
                            this._processManage.ProcessSync(message);
                            break;
                        default:
                            break;
                    }
                }
                this._messagesQueue.Clear();
            }
        }

        /// <summary>
        /// Disposes only the background worker; the polling loop ends through Running.
        /// </summary>
        public void Dispose()
        {
            if (worker != null)
            {
                worker.Dispose();
            }
        }
    }
}
