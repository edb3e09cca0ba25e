/*
 * Connects the socket listeners to event subscribers. It creates one HubHookListener per numeric
 * port key of the 'PortToAmidMapping' setting and one CODServiceListener per numeric port key of
 * 'CODMapping'. All of them bind to the address chosen by GetListenerIP and feed one shared
 * NewPOS6MessageQueue. A dispatcher thread waits on the queue's semaphore, takes one message at a
 * time, and raises HubHookMessageArrived or CODServiceMessageArrived on its own thread, so
 * subscribers never run on listener threads. Callers use Start, then Stop, then Join or Abort;
 * publish injects messages into the same queue without a socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Configuration;
using System.Threading;
using System.Text.RegularExpressions;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    /// <summary>
    /// Arguments for the events
    /// </summary> 
    public class NewPOS6MessageEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="NewPOS6Message"/> associated with the event
        /// </summary>
        public readonly NewPOS6Message Message;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The <see cref="NewPOS6Message"/> associated with the event</param> 
        public NewPOS6MessageEventArgs(NewPOS6Message message)
        {
            Message = message;
        }
    }

    /// <summary>
    /// Owns the shared queue, the listener lists and the dispatcher thread. Listeners are created
    /// in the constructor but begin listening only when Start is called.
    /// </summary>
    public class NewPOS6Interface
    {
        NewPOS6MessageQueue        mMessageQueue;
        List<HubHookListener>      mHubHookListeners;
        List<CODServiceListener>   mCODServiceListeners;
        Thread                     mThread;
        /// <summary>
        /// Set by Stop; the dispatcher checks it at least every 100 ms while idle.
        /// </summary>
        bool                       mStopping;

        /// <summary>
        /// Event delegate for HubHookMessageArrived event, see <see cref="HubHookMessageArrived"/>
        /// </summary>        
        public event HubHookMessageArrivedDelegate HubHookMessageArrived;

        /// <summary>
        /// Event delegate for CODServiceMessageArrived event, see <see cref="CODServiceMessageArrived"/>
        /// </summary>        
        public event CODServiceMessageArrivedDelegate CODServiceMessageArrived;

        /// <summary>
        /// Constructor. Use false for default behavior.
        /// </summary>
        public NewPOS6Interface(bool directCall)
        {
            // With directCall true no listeners are created, GetListenerCount returns 0, and only
            // publish feeds the queue.
            mMessageQueue       = new NewPOS6MessageQueue();
            mHubHookListeners    = new List<HubHookListener>();
            mCODServiceListeners = new List<CODServiceListener>();
            if (!directCall)
                CreateListeners();
        }

        public NewPOS6Interface() 
        {
            mMessageQueue       = new NewPOS6MessageQueue();
            mHubHookListeners    = new List<HubHookListener>();
            mCODServiceListeners = new List<CODServiceListener>();
            CreateListeners();
        }

        private void CreateListeners()
        {
            IPAddress ipAddress = GetListenerIP();

            // Only the keys are used here, as port numbers; a key that is not an integer is logged
            // and skipped.
            SettingDictionary portToAmidMapping = new SettingDictionary(ConfigUtil.GetSettingAsString("PortToAmidMapping"),
                                                                        true);
            foreach (string port in portToAmidMapping.Keys)
            {
                int portNum = 0;

                if (int.TryParse(port, out portNum))
                {
                    portToAmidMapping.LookUp(port, true);  // Update LastSeen date communicated with at least one device
                    // Thread name for the listener: the port padded on the left with '_' to 4
                    // characters, then cut to the first 4. Examples: 80 gives '__80', 8080 gives
                    // '8080', 10001 gives '1000'.
                    string id = portNum.ToString().PadLeft(4,'_').Substring(0,4);
                    mHubHookListeners.Add(new HubHookListener(id, ipAddress, portNum, mMessageQueue));
                }
                else
                {
                    LoggerUtil.LogMessage(5400,
                                          string.Format("Invalid port number in PortToAmidMapping configuration: '{0}'",
                                                        port));
                }
            }

            LoggerUtil.LogMessage(1400,
                                  string.Format("{0} HubHooklisteners were started", 
                                                mHubHookListeners.Count));
       
            #region CODSERVICE

            // Starts from a new list; the COD ports are then handled the same way as the HubHook
            // ports above.
            mCODServiceListeners = new List<CODServiceListener>();
            {

                SettingDictionary CODMapping = new SettingDictionary(ConfigUtil.GetSettingAsString("CODMapping"),
                                                                            true);

                foreach (string port in CODMapping.Keys)
                {
                    int portNum = 0;

                    if (int.TryParse(port, out portNum))
                    {

                        CODMapping.LookUp(port, true);  // Update LastSeen date communicated with at least one device

                        string id = portNum.ToString().PadLeft(4, '_').Substring(0,4);

                        mCODServiceListeners.Add(new CODServiceListener(id, ipAddress, portNum, mMessageQueue));
                    }
                    else
                    {
                        LoggerUtil.LogMessage(5403,
                                              string.Format("Invalid port number in CODMapping configuration: '{0}'",
                                                            port));
                    }
                }
                LoggerUtil.LogMessage(1401,
                                      string.Format("{0} CODServicelisteners were started",
                                                    mCODServiceListeners.Count));
            }
            #endregion

        }


        private void Main()
        {
            LoggerUtil.LogMessage(1402, "NewPOS6 interface started");

            while (!mStopping)
            {
                // The 100 ms timeout lets the loop see mStopping while idle. Each successful wait
                // consumes one semaphore count, and each count was released after its Enqueue, so
                // one message is handled per count.
                if (mMessageQueue.Signal.WaitOne(100))
                {
                    NewPOS6Message message = null;

                    lock (mMessageQueue)
                    {
                        // In the shown code this loop is the only one that dequeues, and every
                        // Release follows its Enqueue, so a successful wait finds an item here. If
                        // it did not, message would stay null.
                        if (mMessageQueue.Count > 0)
                        {
                            message = mMessageQueue.Dequeue();
                        }
                    }

                    // HubHook messages go to one event, and every other type, including CODService
                    // and any other type passed to publish, goes to the COD event. Handlers run on
                    // this thread one message at a time, so a slow handler delays all later
                    // messages.
                    if (message.MessageType == NewPOS6MessageType.HubHook)
                    {
                        OnHubHookMessageArrived(message);
                    }
                    else
                    {
                        OnCODServiceMessageArrived(message);
                    }
                }
            }
            LoggerUtil.LogMessage(1401, "NewPOS6 interface stopped");
        }

        /// <summary>
        /// Check if any listners are running.
        /// </summary>
        /// <returns></returns>
        public bool IsListenerAlive()
        {
            bool running = false;

            foreach (HubHookListener hhl in mHubHookListeners)
            {
                // Stops at the first live listener; with no listeners at all, the result is false.
                running |= hhl.IsAlive();
                if (running) break;
            }

            if (!running)
            { 
                foreach (CODServiceListener csl in mCODServiceListeners)
                {
                    running |= csl.IsAlive();
                    if (running) break;
                }
            }

            return running;
        }


        /// <summary>
        /// Starts the NewPOS6Interface
        /// </summary>
        public void Start()
        {
            // The dispatcher starts before the listeners. Messages that arrived earlier would wait
            // in the queue anyway, since the semaphore keeps its counts.
            mThread = new Thread(new ThreadStart(Main));
            mThread.Name = "NP6P";
            mThread.Start();

            foreach (HubHookListener hhl in mHubHookListeners)
            {
                hhl.Start();
            }

            foreach (CODServiceListener csl in mCODServiceListeners)
            {
                csl.Start();
            }

            
        }

        /// <summary>
        /// Stops the NewPOS6Interface
        /// </summary>
        public void Stop()
        {
            // The listeners must be stopped separately since we may not
            // be able to update their _pending_ IO operations otherwise
            foreach (HubHookListener hhl in mHubHookListeners)
            {
                hhl.Stop();
            }

            foreach (CODServiceListener csl in mCODServiceListeners)
            {
                csl.Stop();
            }

            // Set last. Messages still queued when the dispatcher sees this flag are not
            // delivered.
            mStopping = true;
        }

        /// <summary>
        /// Joins the NewPOS6Interface thread
        /// </summary>
        public void Join()
        {
            // Waits for the listeners and then for the dispatcher. Without a prior Stop these
            // loops keep running, and Join does not return.
            foreach (HubHookListener hhl in mHubHookListeners)
            {
                hhl.Join();
            }

            foreach (CODServiceListener csl in mCODServiceListeners)
            {
                csl.Join();
            }

            if (mThread != null)
            {
                mThread.Join();
            }
        }

        /// <summary>
        /// Aborts the NewPOS6Interface thread
        /// </summary>
        public void Abort()
        {
            foreach (HubHookListener hhl in mHubHookListeners)
            {
                hhl.Abort();
            }

            foreach (CODServiceListener csl in mCODServiceListeners)
            {
                csl.Abort();
            }

            // Requires Start to have run, since mThread is null before that.
            mThread.Abort();
        }

        /// <summary>
        /// Called when a HubHook message has been received by a listener
        /// </summary>
        /// <param name="message">The <see cref="NewPOS6Message"/> received</param>
        protected void OnHubHookMessageArrived(NewPOS6Message message)
        {
            if (HubHookMessageArrived != null)
            {
                // Each subscriber is called separately from a snapshot of the invocation list. A
                // subscriber that throws is logged and the rest still run, and subscriptions that
                // change during dispatch do not affect this pass.
                Delegate[] subscribers = HubHookMessageArrived.GetInvocationList();

                NewPOS6MessageEventArgs e = new NewPOS6MessageEventArgs(message);

                foreach (HubHookMessageArrivedDelegate subscriber in subscribers)
                {
                    try
                    {
                        subscriber(this, e);
                    }
                    catch (Exception ex)
                    {
                        LoggerUtil.LogMessage(5401, 
                                              "NewPOS6Interface.OnHubHookMessageArrived event subscriber has thrown an exception",
                                              ex);
                    }
                }
            }
        }

        /// <summary>
        /// Called when a COD service message has been received by a listener
        /// </summary>
        /// <param name="message">The <see cref="NewPOS6Message"/> received</param>
        protected void OnCODServiceMessageArrived(NewPOS6Message message)
        {
            if (CODServiceMessageArrived != null)
            {
                // Same per-subscriber isolation as in OnHubHookMessageArrived.
                Delegate[] subscribers = CODServiceMessageArrived.GetInvocationList();

                NewPOS6MessageEventArgs e = new NewPOS6MessageEventArgs(message);

                foreach (CODServiceMessageArrivedDelegate subscriber in subscribers)
                {
                    try
                    {
                        subscriber(this, e);
                    }
                    catch (Exception ex)
                    {
                        LoggerUtil.LogMessage(5402, 
                                              "NewPOS6Interface.OnCODServiceMessageArrived event subscriber has thrown an exception",
                                              ex);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the IP address to listen to from the <see cref="ConfigUtil"/>
        /// </summary>
        /// <returns>The IP address</returns>
        /// <remarks>
        /// If the setting value is not a valid IP address, it is treated as a regular
        /// expression. The last IP address that matches the regular expression is used.
        /// If no or more than one IP address matches, the loopback address is used.
        /// </remarks>
        IPAddress GetListenerIP()
        {
            string setting = ConfigUtil.GetSettingAsString("HubHookListenerIP");

            IPAddress ipAddress;

            // A literal address in the setting is used as given; otherwise the setting is treated
            // as a regular expression over this host's addresses.
            if (!IPAddress.TryParse(setting, out ipAddress))
            { // Try handling setting as regex
                int matches = 0;

                try
                {
                    Regex regex = new Regex(setting);

                    IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());

                    foreach (IPAddress hostAddress in hostAddresses)
                    {
                        if (regex.IsMatch(hostAddress.ToString()))
                        {
                            matches++;
                            ipAddress = hostAddress;
                        }
                    }
                }
                catch
                {
                    // An invalid or missing pattern, or a failed host lookup, ends up here and
                    // leads to the loopback address.
                    LoggerUtil.LogMessage(5402,
                                          string.Format("Setting 'HubHookListenerIP' cannot be parsed neither as an IP nor as a regular expression"));
                    matches = 0;
       
                }
                if (matches != 1)
                {
                    // Exactly one match not found, use the loopback address
                    ipAddress = IPAddress.Parse("127.0.0.1");
                }
            }

            LoggerUtil.LogMessage(1402,
                                  string.Format("Listener IP used: {0}",
                                                ipAddress.ToString()));

            return ipAddress;
        }
        public int GetListenerCount()
        {
            // Counts the listeners created, not those running; IsListenerAlive checks the running
            // ones.
            return mHubHookListeners.Count + mCODServiceListeners.Count;
        }
        /// <summary>
        /// Publish messages received from the amsi_bridge interface
        /// </summary>
        /// <param name="assemblyMonitorId">identifier of the monitoring source, AM id in our case</param>
        /// <param name="xml">Xml representation of the received message</param>
        /// <param name="type">type of the message</param>
        /// <returns></returns>
        public bool publish(string assemblyMonitorId, string xml, NewPOS6MessageType type)
        {
            // Messages built here carry an id and XML instead of socket endpoints, but they share
            // the queue and the dispatcher with listener messages.
            NewPOS6Message message = new NewPOS6Message(assemblyMonitorId, xml, type);

            lock (mMessageQueue)
            {
                mMessageQueue.Enqueue(message);
            }
            mMessageQueue.Signal.Release();
            // Returns true whenever the enqueue did not throw.
            return true;
        }
    }
}
