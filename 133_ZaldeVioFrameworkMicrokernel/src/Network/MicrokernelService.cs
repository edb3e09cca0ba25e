/*
 * Runs the microkernel's networking between instances. It hosts this object as a WCF HTTP service,
 * finds peer instances over UDP multicast, and relays message-hub traffic to them. On startup it
 * opens the HTTP host and joins the multicast group on every IPv4 interface that is up. It then
 * subscribes to remote announcements and starts a timer that announces this instance both by
 * multicast and through the message hub. A multicast announcement registers a peer by its HTTP
 * URI, and later hub announcements update that peer's plugins and topics. Those topics drive
 * durable subscriptions, and a forwarding loop per topic drains each queue over short-lived
 * channels. RemoteInstances, RemoteInstancesByUri and the cancellation sources are shared by all
 * of these paths.
 */
namespace ZaldeVio.Framework.Microkernel.Network
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.Remoting;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using ZaldeVio.Framework.Common.Network;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Framework.InternalServices.Failover;
    using ZaldeVio.Framework.InternalServices.Topology;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Framework.Microkernel.Failover;
    using ZaldeVio.Framework.Microkernel.Logging;
    using ZaldeVio.Framework.Microkernel.Persistence;
    using ZaldeVio.Framework.Microkernel.Plugins;
    using ZaldeVio.Framework.Microkernel.PubSub;

    /// <summary>
    /// The class is exported under two contracts, so one object serves as both the extension and
    /// the service contract. Single instancing with Multiple concurrency lets WCF calls run in
    /// parallel on this one object, which is why its shared state is held in concurrent
    /// dictionaries.
    /// </summary>
    [Export(typeof(IMicrokernelExtension))]
    [Export(typeof(IMicrokernelService))]
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single, 
        IncludeExceptionDetailInFaults = true, 
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    [MicrokernelExtensionPriority(99)]
    public class MicrokernelService : MarshalByRefObject, IMicrokernelExtension, IMicrokernelService, IDisposable
    {

        /// <summary>
        /// InitializeHttpService sets this to the URL with a wildcard host. Multicast announcements
        /// carry it, and each receiver swaps its host for the sender's IP address.
        /// </summary>
        internal string HttpAddress { get; set; }

        /// <summary>
        /// This timer calls Announce. OnMicrokernelStarting starts it, DebounceAnnounce reschedules
        /// it, and Dispose disposes it and sets it to null.
        /// </summary>
        internal ITimer AnnounceTimer { get; set; }

        /// <summary>
        /// Send writes this prefix at the start of every datagram, and ProcessReceivedDatagram
        /// drops any datagram that does not begin with it, before any parsing is done.
        /// </summary>
        private static readonly byte[] MulticastSignature = { (byte)'=', (byte)'P', (byte)'\u0094', (byte)'´' };

        /// <summary>
        /// Compares URIs by host alone and ignores case, so a lookup matches no matter what port or
        /// path the URI carries.
        /// </summary>
        private static readonly UriComparer UriComparer = new UriComparer(UriComponents.Host, UriFormat.SafeUnescaped, StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Holds one lazily built channel factory per remote HTTP URI. Only the Value of the Lazy
        /// that GetOrAdd stored is ever read, so when two threads race for a URI, at most one
        /// factory is built.
        /// </summary>
        private readonly ConcurrentDictionary<Uri, Lazy<ChannelFactory<IMicrokernelService>>>
            _channelFactories = new ConcurrentDictionary<Uri, Lazy<ChannelFactory<IMicrokernelService>>>();

        /// <summary>
        /// Holds one lock object per remote instance name. WithLock uses them so that subscription
        /// updates and refreshes for the same peer never interleave.
        /// </summary>
        private readonly ConcurrentDictionary<string, object>
            _remoteInstanceLocks = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Holds known peers keyed by instance name. Multicast announcements,
        /// RegisterRemoteInstance and hub announcements all fill it.
        /// </summary>
        public virtual ConcurrentDictionary<string, RemoteInstance> RemoteInstances { get; } = 
            new ConcurrentDictionary<string, RemoteInstance>();

        /// <summary>
        /// Holds the same peers keyed by HTTP URI. It is used to spot two names claiming one URI,
        /// and by IsKnownByUri to accept hub announcements only from names that still own their
        /// URI.
        /// </summary>
        private ConcurrentDictionary<Uri, RemoteInstance> RemoteInstancesByUri { get; } =
            new ConcurrentDictionary<Uri, RemoteInstance>();

        /// <summary>
        /// Maps each remote instance name to one cancellation source per forwarded topic. Replacing
        /// or cancelling a source stops the forwarding loop for that topic.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<string, CancellationTokenSource>> CancellationTokenSources { get; } = 
            new ConcurrentDictionary<string, ConcurrentDictionary<string, CancellationTokenSource>>();

        /// <summary>
        /// Returns the local instance name, read fresh from the resolved instance on every access.
        /// It is used only in log messages.
        /// </summary>
        private string InstanceName
        {
            get { return MicrokernelInstance.ResolvedInstance.Instance.Name; }
        }

        /// <summary>
        /// Dispose sets this flag last, and every forwarding loop reads it on other threads.
        /// Marking it volatile ensures those loops see the change and exit.
        /// </summary>
        private volatile bool _disposed;

        private ServiceHost _serviceHost;

        /// <summary>
        /// Holds one socket per IPv4 interface address. Send uses them all, and Dispose clears the
        /// field before it closes them.
        /// </summary>
        private UdpClient[] _udpClients;

        private IPEndPoint _multicastEndPoint;

        /// <summary>
        /// These defaults keep the object usable before MEF fills its imports: a no-op logger and
        /// an empty list of endpoint behaviors. The timer is created here but does not run until
        /// OnMicrokernelStarting calls Change.
        /// </summary>
        public MicrokernelService()
        {
            Logger = EmptyLogger.Instance;
            AnnounceTimer = new TimerWrapper(new Timer(Announce));
            EndpointBehaviors = new IEndpointBehavior[0];
        }

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal ITopology Topology { get; set; }

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        [Import]
        internal IPluginsManager PluginsManager { get; set; }

        [Import]
        internal IServiceManager ServiceManager { get; set; }

        [Import]
        internal INetworkSettings NetworkSettings { get; set; }

        [Import]
        internal IFailoverManager FailoverManager { get; set; }

        [Import]
        internal IPersistenceInfo PersistenceInfo { get; set; }

        [Import]
        internal IMessageHubService MessageHubService { get; set; }

        [ImportMany]
        internal IEndpointBehavior[] EndpointBehaviors { get; set; }

        [Import]
        internal IMicrokernelInstance MicrokernelInstance { get; set; }

        /// <summary>
        /// Returning null gives this MarshalByRefObject an unlimited remoting lease, so proxies in
        /// other AppDomains stay valid as long as the object exists.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void OnMicrokernelStarting()
        {
            // The HTTP host and the multicast sockets are set up before the timer starts. By the
            // time Announce first runs, HttpAddress is set and the clients exist to send on.
            InitializeHttpService();
            InitializeMulticast();

            SubscribeToReceiveRemoteAnnouncements();

            // The first announcement comes after one second, or sooner if the configured interval
            // is shorter. For example, an interval of 500 ms gives a first tick at 500 ms and then
            // one every 500 ms.
            var announceOffset = TimeSpan.FromSeconds(1);
            var announceInterval = NetworkSettings.MulticastAnnounceInterval;
            if (announceInterval < announceOffset)
            {
                announceOffset = announceInterval;
            }
            AnnounceTimer.Change(announceOffset, announceInterval);

            // Any topology, service or subscription-filter change moves the next announcement
            // forward, so peers hear about the change without waiting a full interval.
            Topology.TopologyChanged += DebounceAnnounce;
            ServiceManager.ServiceChanged += DebounceAnnounce;
            MessageHubService.SubscriptionsFiltersChanged += DebounceAnnounce;
        }

        public void OnMicrokernelStopping()
        {
            // The handlers are removed before Dispose. Otherwise a change event arriving later
            // could call Change on a timer that Dispose has already set to null.
            Topology.TopologyChanged -= DebounceAnnounce;
            ServiceManager.ServiceChanged -= DebounceAnnounce;
            MessageHubService.SubscriptionsFiltersChanged -= DebounceAnnounce;
            Dispose();
        }

        /// <summary>
        /// Each resource is closed through Utils.IgnoreErrors and its field is cleared, so a second
        /// call skips it. _disposed is set last, and every forwarding loop stops at its next check.
        /// </summary>
        public void Dispose()
        {
            if (_serviceHost != null)
            {
                Utils.IgnoreErrors(_serviceHost.Close);
                _serviceHost = null;
            }

            // The array is copied to a local and the field is cleared before closing. A repeated
            // Dispose therefore sees null and does not close the sockets twice.
            var udpClients = _udpClients;
            _udpClients = null;
            if (udpClients != null)
            {
                udpClients.ForEach(client => Utils.IgnoreErrors(client.Close));
            }

            if (AnnounceTimer != null)
            {
                Utils.IgnoreErrors(AnnounceTimer.Dispose);
                AnnounceTimer = null;
            }

            _disposed = true;
        }

        public IEnumerable<RemoteInstance> GetKnownInstances()
        {
            // Returns a copied list, so callers can enumerate it while announcements keep changing
            // the dictionary.
            return RemoteInstances.Values.ToList();
        }

        public RemoteInstance GetInstanceByUri(string uri)
        {
            Uri uriParsed;
            if (!Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out uriParsed)) { return null; }
            return RemoteInstances
                .Values
                .FirstOrDefault(instance => instance.RemoteUris.Any(remoteUri => UriComparer.Equals(remoteUri.Uri, uriParsed)));
        }

        public void PublishMessage(string jsonMessage)
        {
            // Peers call this over HTTP when forwarding messages here. The task returned by
            // PublishAsync is not awaited in this method.
            MessageHubService.PublishAsync(jsonMessage, true);
        }

        /// <summary>
        /// Raised through OnRemoteInstanceModified, which removes subscribers whose AppDomain or
        /// remoting link is gone.
        /// </summary>
        public event Action<RemoteInstance> RemoteInstanceModified;

        public event Action<string, Plugins.PluginInstance> FailoverReplicationRequested;

        /// <summary>
        /// Only raises FailoverReplicationRequested with the given arguments. Nothing happens when
        /// no handler is attached.
        /// </summary>
        public void RequestFailoverReplication(string instanceName, Plugins.PluginInstance pluginInstance = null)
        {
            FireFailoverReplicationRequestedEvent(instanceName, pluginInstance);            
        }

        /// <summary>
        /// A new channel is created on every call, but the factory is cached per RemoteHttpUri.
        /// That means the composed behaviors and the address are fixed by the first call made for
        /// that URI.
        /// </summary>
        public virtual IMicrokernelService OpenCommunicationChannel(RemoteInstance remoteInstance)
        {
            var endpointAddress = new EndpointAddress(remoteInstance.RemoteHttpUri);
            var channelFactory = new Lazy<ChannelFactory<IMicrokernelService>>(() =>
            {
                var factory = new ChannelFactory<IMicrokernelService>(Bindings.WebHttpBinding);

                // The imported behaviors plus a JSON behavior are composed against the container
                // so their own imports are filled, and then added to the factory endpoint.
                EndpointBehaviors
                    .Concat(new[] { new Common.Network.WebHttpJson.WebHttpJsonBehavior() })
                    .Compose(MicrokernelInstance.CompositionContainer)
                    .ForEach(factory.Endpoint.Behaviors.Add);

                factory.Endpoint.Address = endpointAddress;

                return factory;
            });
            // GetOrAdd returns the Lazy that was stored, so a Lazy created by a thread that lost
            // the race is thrown away without ever being evaluated.
            return _channelFactories.GetOrAdd(remoteInstance.RemoteHttpUri, channelFactory).Value.CreateChannel(endpointAddress);
        }

        public void CloseCommunicationChannel(IMicrokernelService channel)
        {
            // WCF client channels implement IDisposable. Disposing one closes it, and any error
            // from doing so is passed to Utils.IgnoreErrors.
            if (channel is IDisposable)
            {
                Utils.IgnoreErrors(((IDisposable)channel).Dispose);
            }
        }

        public void RegisterRemoteInstance(RemoteInstance remoteInstance)
        {
            // Stores the peer under both its name and its HTTP URI, overwriting any existing
            // entries. It then forwards local announcements to that peer.
            AddOrUpdateRemoteInstance(remoteInstance);
            ForwardLocalAnnouncementsTo(remoteInstance);
        }

        public Uri GetMicrokernelUrl(string host, int? port = null)
        {
            var portNumber = port.HasValue ? port.GetValueOrDefault() : NetworkSettings.HttpPort;
            var prefix = NetworkSettings.HttpPrefix;
            var path = "{0}/microkernel/".Fmt(prefix);
            return new UriBuilder("http", host, portNumber, path).Uri;
        }

        public PromoteResponse Promote()
        {
            // Waits on the promotion task through Result, so this WCF call blocks until promotion
            // ends, and any exception arrives wrapped in an AggregateException.
            return FailoverManager.PromoteLocalInstanceAsync().Result;
        }

        public DemoteResponse Demote()
        {
            return FailoverManager.DemoteLocalInstance();
        }

        public DemoteResponse DemoteRemoteInstance(RemoteInstance remoteInstance)
        {
            // Any exception from the remote Demote call is logged and turned into a failure
            // response that carries its message.
            return WithChannel(remoteInstance, channel =>
            {
                try { return channel.Demote(); }
                catch (Exception ex)
                {
                    var message = "Could not demote Instance \"{0}\". Error: {1}".Fmt(remoteInstance.InstanceName, ex.Message);
                    Logger.WriteDebug(message);
                    return DemoteResponse.CreateFailureResponse(message);
                }
            });
        }

        public bool Ping()
        {
            // Peers call this through PingRemoteInstance. Reaching the method at all is the proof
            // that this instance is alive.
            return true;
        }

        public bool PingRemoteInstance(RemoteInstance remoteInstance)
        {
            // Any exception from the remote call is reported as false.
            return WithChannel(remoteInstance, channel =>
            {
                try
                {
                    return channel.Ping();
                }
                catch { return false; }
            });
        }

        public Task AnnounceAsync()
        {
            // Runs Announce on the thread pool, so callers do not wait for the multicast send or
            // the hub publish.
            return TaskEx.Run(() => Announce());
        }

        public void RefreshSubscriptions(string remoteInstanceName)
        {
            // Runs under the peer's lock, so a refresh never interleaves with UpdateSubscriptions
            // for the same peer.
            WithLock(remoteInstanceName, () =>
            {
                RefreshSubscriptionsInternal(remoteInstanceName);
            });
        }

        public ProductInformation GetProductInformation()
        {
            return Microkernel.ProductInformation;
        }

        /// <summary>
        /// Lets a peer restart or stop this microkernel over the HTTP contract.
        /// </summary>
        public void Restart()
        {
            Microkernel.Restart();
        }

        public void Stop()
        {
            Microkernel.Stop(0);
        }

        public void AllowProductTestsServiceMock(Guid pluginId)
        {
            ServiceManager.AllowProductTestsServiceMock(pluginId);
        }

        internal static string GetRemoteMicrokernelSubscriberId(RemoteInstance instance)
        {
            // Gives one subscriber id per peer, shared by announcement forwarding and by topic
            // subscriptions. For example, a peer named "NodeB" gets "RemoteMicrokernel/NodeB".
            return "RemoteMicrokernel/{0}".Fmt(instance.InstanceName);
        }

        internal void MulticastReceiveCallback(IAsyncResult ar)
        {
            // The client was passed as the async state when BeginReceive was called, so each
            // callback ends the receive on its own socket.
            var client = (UdpClient)ar.AsyncState;
            try
            {
                IPEndPoint ep = null;
                var datagram = client.EndReceive(ar, ref ep);
                ProcessReceivedDatagram(datagram, ep);
            }
            catch (ObjectDisposedException)
            {
                //
                // Ignored. This means that the socket was disposed 
                // before the operation completed.
                //
                return;
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Error receiving multicast datagram (ignored)", ex);
            }
            finally
            {
                // Receiving is restarted after every datagram, even a bad one, so one failure does
                // not stop the listener. This finally block also runs after the
                // ObjectDisposedException return, and the restart attempt on the closed client
                // goes through Utils.IgnoreErrors.
                Utils.IgnoreErrors(() => client.BeginReceive(MulticastReceiveCallback, client));
            }
        }

        /// <summary>
        /// Validation runs in order: a length check, then a prefix check, then a check of every
        /// type name, and only then deserialization. The typed result handles itself through
        /// ProcessReceived, with this service as context.
        /// </summary>
        internal void ProcessReceivedDatagram(byte[] datagram, IPEndPoint from)
        {
            if (datagram == null) { return; }
            // The datagram must be longer than the prefix, so a datagram made of the prefix alone,
            // with no JSON, is dropped.
            if (datagram.Length <= MulticastSignature.Length) { return; }
            // The indexed Where returns the prefix bytes that differ from the datagram. If none
            // differ, the prefix matches.
            var didMatchSignature = !MulticastSignature.Where((t, i) => datagram[i] != t).Any();
            if (!didMatchSignature) { return; }

            var messageJson = Encoding.UTF8.GetString(datagram, MulticastSignature.Length, datagram.Length - MulticastSignature.Length);
            // JObject.Parse throws on malformed JSON, and MulticastReceiveCallback logs that
            // exception. The type check runs before deserialization, so TypeNameHandling can only
            // create types from the MulticastMessage assembly.
            if (!HasOnlyMulticastMessageAssemblyTypes(JObject.Parse(messageJson))) { return; }
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };
            var message = JsonConvert.DeserializeObject<MulticastMessage>(messageJson, settings);
            message.ProcessReceived(from, this);
        }

        /// <summary>
        /// Every "$type" anywhere in the tree must be a string naming a type and an assembly. The
        /// assembly's simple name must exactly equal the MulticastMessage assembly's name, and the
        /// type must resolve in that assembly. A tree with no "$type" passes.
        /// </summary>
        private static bool HasOnlyMulticastMessageAssemblyTypes(JObject root)
        {
            var assembly = typeof(MulticastMessage).Assembly;
            var assemblyName = assembly.GetName().Name;
            foreach (var property in root.Descendants().OfType<JProperty>().Where(p => p.Name == "$type"))
            {
                if (property.Value.Type != JTokenType.String) { return false; }
                var typeName = (string)property.Value;
                var separator = typeName.IndexOf(',');
                if (separator < 0) { return false; }
                // Takes the text after the first comma, up to the next comma, trimmed. For
                // example, "A.B, Lib, Culture=neutral" gives "Lib", and "A.B" is the type name
                // that gets resolved.
                var typeAssemblyName = typeName.Substring(separator + 1).Split(',')[0].Trim();
                if (!string.Equals(typeAssemblyName, assemblyName, StringComparison.Ordinal)) { return false; }
                if (assembly.GetType(typeName.Substring(0, separator).Trim(), false) == null) { return false; }
            }
            return true;
        }

        /// <summary>
        /// The datagram is the prefix followed by UTF-8 JSON that includes type names, which lets
        /// receivers rebuild the concrete message subclass. Any exception, such as serialization
        /// failing, is logged and ignored.
        /// </summary>
        internal void Send(MulticastMessage msg)
        {
            try
            {
                byte[] datagram;

                using (var stream = new MemoryStream())
                {
                    var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };
                    var messageJson = JsonConvert.SerializeObject(msg, settings);
                    stream.Write(MulticastSignature, 0, MulticastSignature.Length);
                    using (var streamWriter = new StreamWriter(stream, Encoding.UTF8))
                    {
                        streamWriter.Write(messageJson);
                        streamWriter.Flush();
                        // ToArray is called after Flush, so the JSON bytes written by the writer
                        // are already in the stream behind the prefix.
                        datagram = stream.ToArray();
                    }
                }

                // Sends the same datagram from every interface's client to the group endpoint.
                // Sends are not awaited, and errors from EndSend are passed to Utils.IgnoreErrors.
                foreach (var client in _udpClients)
                {
                    client.BeginSend(datagram, datagram.Length, _multicastEndPoint, ar => Utils.IgnoreErrors(() => ((UdpClient)ar.AsyncState).EndSend(ar)), client);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Unexpected error while sending multicast message (ignored)", ex);
            }
        }

        /// <summary>
        /// Subscribes the peer's id to local announcement messages and pushes each one to the peer
        /// over HTTP. Messages that arrived from remote are skipped so announcements are not echoed
        /// back. The gate drops a message while a previous forward to this peer is still running,
        /// instead of queueing it.
        /// </summary>
        internal void ForwardLocalAnnouncementsTo(RemoteInstance remoteInstance)
        {
            var gate = new object();
            var subscriberId = GetRemoteMicrokernelSubscriberId(remoteInstance);
            MessageHubService.Subscribe(subscriberId, "__MkInstAnnounce", null, (message, remote) =>
            {
                if (remote) { return; }
                if (!Monitor.TryEnter(gate)) { return; }
                try
                {
                    ForwardMessage(remoteInstance, message);
                }
                finally
                {
                    Monitor.Exit(gate);
                }
            }, toForward: true);


            Logger.WriteDebug("Forwarding local announcements from Instance \"{0}\" to Instance \"{1}\".".Fmt(InstanceName, remoteInstance.InstanceName));
        }

        internal void Announce(object notUsed = null)
        {
            // The object parameter exists to match the timer callback. Nothing is announced until
            // the local instance has been resolved.
            var instance = MicrokernelInstance.ResolvedInstance;
            if (instance == null) { return; }

            AnnounceViaMulticast(instance);
            AnnounceViaMessageHub(instance);
        }

        internal void UpdateSubscriptions(RemoteInstance knownInstance, RemoteInstance updatedInstance)
        {
            // Takes the same per-name lock as RefreshSubscriptions, so the two never interleave
            // for one peer.
            WithLock(knownInstance.InstanceName, () =>
            {
                UpdateSubscriptionsInternal(knownInstance, updatedInstance);
            });
        }

        /// <summary>
        /// Compares the peer's old and new topics and filters. It unsubscribes topics that were
        /// removed, durably subscribes topics that are new or whose filters changed, and restarts
        /// forwarding for each resulting queue. An instance that replaced another on its URI is
        /// always processed in full.
        /// </summary>
        private void UpdateSubscriptionsInternal(RemoteInstance knownInstance, RemoteInstance updatedInstance)
        {
            var subscriberId = GetRemoteMicrokernelSubscriberId(updatedInstance);
            var routing = IsRoutingTo(updatedInstance);
            // Without routing, only the plain subscribed topics are compared. With routing, the
            // forwarding subscriptions are compared as well. Either way, the method returns early
            // when nothing relevant changed.
            if (!knownInstance.HasReplacedKnownInstance && !routing && RemoteInstance.SubscribedTopicsWithFiltersComparer.Equals(knownInstance, updatedInstance)) { return; }
            if (!knownInstance.HasReplacedKnownInstance & routing && RemoteInstance.AllSubscribedTopicsWithFiltersComparer.Equals(knownInstance, updatedInstance)) { return; }

            var currentTopicsAndFilters = knownInstance.SubscribedTopicsWithFilters;
            var updatedTopicsAndFilters = updatedInstance.SubscribedTopicsWithFilters;
            // A peer this instance routes to also receives the topics it forwards onward, so both
            // sides of the comparison include its forwarding subscriptions.
            if (routing)
            {
                currentTopicsAndFilters = currentTopicsAndFilters.Concat(knownInstance.ForwardingSubscribedTopicsWithFilters).ToDictionary(topicAndFilter => topicAndFilter.Key, topicAndFilter => topicAndFilter.Value);
                updatedTopicsAndFilters = updatedTopicsAndFilters.Concat(updatedInstance.ForwardingSubscribedTopicsWithFilters).ToDictionary(topicAndFilter => topicAndFilter.Key, topicAndFilter => topicAndFilter.Value);
            }

            // Announcements are forwarded by ForwardLocalAnnouncementsTo, so that topic is left
            // out of the comparison.
            currentTopicsAndFilters.Remove("__MkInstAnnounce");
            updatedTopicsAndFilters.Remove("__MkInstAnnounce");

            var unsubscribeFromTopics = currentTopicsAndFilters.Keys.Except(updatedTopicsAndFilters.Keys).ToArray();
            // Filters are compared as sets using JToken.EqualityComparer, so order does not
            // matter. Old [{a:1},{b:2}] against new [{b:2},{a:1}] counts as unchanged.
            var onlyFilterModificationForTopics = currentTopicsAndFilters.Keys.Intersect(updatedTopicsAndFilters.Keys).Where(topic => !new HashSet<JObject>(currentTopicsAndFilters[topic], JToken.EqualityComparer).SetEquals(updatedTopicsAndFilters[topic])).ToArray();
            var newTopics = updatedTopicsAndFilters.Keys.Except(currentTopicsAndFilters.Keys).ToArray();
            // For a replacing instance, this holds every updated topic. Otherwise it is empty.
            var topicsToProcess = knownInstance.HasReplacedKnownInstance ? updatedTopicsAndFilters.Select(topicAndFilter => topicAndFilter.Key) : Enumerable.Empty<string>();

            foreach (var topic in unsubscribeFromTopics)
            {
                MessageHubService.Unsubscribe(subscriberId, topic, @explicit: true);
            }

            if (unsubscribeFromTopics.Length != 0) { Logger.WriteDebug("Stopped forwarding messages from the following topics from Instance \"{0}\" to Instance \"{1}\": [{2}]".Fmt(InstanceName, updatedInstance.InstanceName, string.Join(", ", unsubscribeFromTopics))); }

            // topicsToProcess is passed to EnumerableExtension.DefaultIfEmpty along with the
            // changed and new topics. ToArray makes every SubscribeDurable call happen now, while
            // the lock is held. Subscriptions made while routing are not marked to be forwarded.
            var subscriptionQueues = EnumerableExtension.DefaultIfEmpty(onlyFilterModificationForTopics.Concat(newTopics), topicsToProcess).Select(topic => MessageHubService.SubscribeDurable(subscriberId, topic, null, new InterMicrokernelMessageHubFilter { RemoteInstanceName = updatedInstance.InstanceName, IsRoutingToRemoteInstance = IsRoutingTo(updatedInstance), JsonFilters = updatedTopicsAndFilters[topic] }, new InternalServices.PubSub.SubscriptionOptions(), toForward: !routing)).ToArray();
            // Each queue gets a new forwarding loop, and any loop already running for that topic
            // is cancelled.
            UpdateForwardingTasks(updatedInstance, subscriptionQueues);

            if (onlyFilterModificationForTopics.Length != 0) { Logger.WriteDebug("Updated filters for messages from the following topics from Instance \"{0}\" to Instance \"{1}\": [{2}]".Fmt(InstanceName, updatedInstance.InstanceName, string.Join(", ", onlyFilterModificationForTopics))); }

            if (newTopics.Length != 0) { Logger.WriteDebug("Started forwarding messages from the following topics from Instance \"{0}\" to Instance \"{1}\": [{2}]".Fmt(InstanceName, updatedInstance.InstanceName, string.Join(", ", newTopics))); }
        }

        /// <summary>
        /// Resubscribes every current topic of a stored peer, with no comparison, and restarts its
        /// loops. A name not found in RemoteInstances does nothing.
        /// </summary>
        private void RefreshSubscriptionsInternal(string remoteInstanceName)
        {
            RemoteInstance remoteInstance;
            if (!RemoteInstances.TryGetValue(remoteInstanceName, out remoteInstance)) { return; }

            var subscriberId = GetRemoteMicrokernelSubscriberId(remoteInstance);
            var routing = IsRoutingTo(remoteInstance);
            var topicsAndFilters = remoteInstance.SubscribedTopicsWithFilters;
            if (routing) { topicsAndFilters = topicsAndFilters.Concat(remoteInstance.ForwardingSubscribedTopicsWithFilters).ToDictionary(topicAndFilter => topicAndFilter.Key, topicAndFilter => topicAndFilter.Value); }
            topicsAndFilters.Remove("__MkInstAnnounce");
            var subscriptionQueues = topicsAndFilters.Keys.Select(topic => MessageHubService.SubscribeDurable(subscriberId, topic, null, new InterMicrokernelMessageHubFilter { RemoteInstanceName = remoteInstanceName, IsRoutingToRemoteInstance = routing, JsonFilters = topicsAndFilters[topic] }, new InternalServices.PubSub.SubscriptionOptions(), toForward: !routing)).ToArray();
            UpdateForwardingTasks(remoteInstance, subscriptionQueues);
        }

        /// <summary>
        /// We need to store one cancellation token per remote instance, per topic. When
        /// updating subscriptions we might have to cancel the ongoing task and start a new
        /// one with the updated filters.
        /// </summary>
        private void UpdateForwardingTasks(RemoteInstance remoteInstance, IEnumerable<ISubscriptionQueue> subscriptionQueues)
        {
            foreach (var queue in subscriptionQueues)
            {
                var newSource = new CancellationTokenSource();
                CancellationTokenSources.GetOrAdd(remoteInstance.InstanceName, key => new ConcurrentDictionary<string, CancellationTokenSource>())
                    .AddOrUpdate(queue.Topic, newSource, (topic, existingSource) =>
                    {
                        Logger.WriteDebug("Requesting cancellation of task current forwarding messages from topic \"{0}\" from Instance \"{1}\" to Instance \"{2}\".".Fmt(topic, InstanceName, remoteInstance.InstanceName));
                        existingSource.Cancel();
                        return newSource;
                    });
                ForwardMessagesAsync(remoteInstance, queue, newSource.Token);
            }
        }

        /// <summary>
        /// Connects a multicast announcement to a peer entry. Repeated announcements from a known
        /// URI only refresh LastContactUtc, because AddOrUpdateRemoteHttpUri reports nothing new
        /// and the method returns.
        /// </summary>
        internal void HandleMulticastInstanceAnnouncement(IPEndPoint from, string instanceName, string httpAddress)
        {
            var httpUri = new UriBuilder(httpAddress) { Host = from.Address.ToString() }.Uri;

            // For a new URI, this gets or creates the peer by name. For a URI already held by
            // another name, ReplaceConflictingInstance decides which peer is kept.
            var remoteInstance = RemoteInstancesByUri.AddOrUpdate(httpUri, uri => RemoteInstances.GetOrAdd(instanceName, CreateRemoteInstanceByName), (uri, existingInstance) => ReplaceConflictingInstance(uri, instanceName, existingInstance));
            remoteInstance.LastContactUtc = DateTime.UtcNow;

            var added = remoteInstance.AddOrUpdateRemoteHttpUri(httpUri);
            if (added == false) { return; }

            ForwardLocalAnnouncementsTo(remoteInstance);
            OnRemoteInstanceModified(remoteInstance);
        }

        /// <summary>
        /// Calls each subscriber separately, so one that throws does not stop the rest. Subscribers
        /// in an unloaded AppDomain, or whose remoting link has failed, are unsubscribed. Other
        /// errors are only logged.
        /// </summary>
        protected void OnRemoteInstanceModified(RemoteInstance instance)
        {
            var handler = RemoteInstanceModified;
            if (handler == null) { return; }

            foreach (Action<RemoteInstance> subscriber in handler.GetInvocationList())
            {
                try
                {
                    subscriber(instance);
                }
                catch (AppDomainUnloadedException)
                {
                    RemoteInstanceModified -= subscriber;
                }
                catch (RemotingException)
                {
                    RemoteInstanceModified -= subscriber;
                }
                catch (Exception e)
                {
                    Logger.WriteDebug("Error while invoking handler of RemoteInstanceModified event.", e);
                }
            }
        }

        private static RemoteInstance CreateRemoteInstanceByName(string name)
        {
            return new RemoteInstance { InstanceName = name };
        }

        /// <summary>
        /// Runs inside AddOrUpdate's update delegate, which ConcurrentDictionary may call more than
        /// once under contention. If the name is the same, the entry is kept. Otherwise every
        /// forwarding loop of the old name is cancelled, and the new peer is flagged so that its
        /// next hub announcement resubscribes everything.
        /// </summary>
        private RemoteInstance ReplaceConflictingInstance(Uri uri, string instanceName, RemoteInstance conflictingRemoteInstance)
        {
            if (conflictingRemoteInstance.InstanceName == instanceName) { return conflictingRemoteInstance; }

            ConcurrentDictionary<string, CancellationTokenSource> existingSource;
            if (CancellationTokenSources.TryRemove(conflictingRemoteInstance.InstanceName, out existingSource))
            {
                foreach (var token in existingSource.Values)
                {
                    token.Cancel();
                }
            }

            Logger.WriteDebug("Replacing URI conflicting instance named '{0}' with one named '{1}'. They both are listening to '{2}'.".Fmt(conflictingRemoteInstance.InstanceName, instanceName, uri));
            var remoteInstance = RemoteInstances.GetOrAdd(instanceName, CreateRemoteInstanceByName);
            remoteInstance.HasReplacedKnownInstance = true;
            return remoteInstance;
        }

        private void AddOrUpdateRemoteInstance(RemoteInstance remoteInstance)
        {
            // The chained assignment stores the same object under both the URI and the name,
            // replacing any earlier entry under either key.
            RemoteInstances[remoteInstance.InstanceName] = RemoteInstancesByUri[remoteInstance.RemoteHttpUri] = remoteInstance;
        }

        /// <summary>
        /// Reschedules the next tick to 300 ms from now and restarts the period. A burst of changes
        /// at 0, 100 and 250 ms therefore produces a single announcement, at 550 ms.
        /// </summary>
        private void DebounceAnnounce()
        {
            AnnounceTimer.Change(TimeSpan.FromMilliseconds(300), NetworkSettings.MulticastAnnounceInterval);
        }

        private void DebounceAnnounce(object sender, TopologyChangedEventArgs args)
        {
            DebounceAnnounce();
        }

        private void DebounceAnnounce(object sender, ServiceChangedEventArgs args)
        {
            DebounceAnnounce();
        }

        private void InitializeHttpService()
        {
            HttpAddress = GetMicrokernelUrl("0.0.0.0").ToString();
            try
            {
                _serviceHost = new ServiceHost(this);
                var endpoint = _serviceHost.AddServiceEndpoint(typeof(IMicrokernelService), Bindings.WebHttpBinding, HttpAddress);

                EndpointBehaviors
                    .Concat(new[] { new Common.Network.WebHttpJson.WebHttpJsonBehavior { HelpEnabled = true } })
                    .Compose(MicrokernelInstance.CompositionContainer)
                    .ForEach(endpoint.Behaviors.Add);

                // Calls and instances are unbounded, while sessions are capped at
                // ThreadPoolConfigurator.MaxWaitingReceives.
                _serviceHost.Description.Behaviors.Add(new ServiceThrottlingBehavior
                {
                    MaxConcurrentSessions = ThreadPoolConfigurator.MaxWaitingReceives,
                    MaxConcurrentCalls = int.MaxValue,
                    MaxConcurrentInstances = int.MaxValue
                });

                _serviceHost.Open();
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Unexpected exception while trying to bind on HTTP address: {0}".Fmt(HttpAddress), ex);
                Logger.Write(MicrokernelLogs.ErrorBindingHttp, new object[] { HttpAddress, ex.Message });
            }
        }

        /// <summary>
        /// Opens one socket per unicast IPv4 address on each interface that is up. Each socket
        /// binds the multicast port with address reuse and joins the group on its own interface.
        /// After that, an AnnouncementRequest is sent. Failures are logged and not rethrown.
        /// </summary>
        private void InitializeMulticast()
        {
            try
            {
                _multicastEndPoint = new IPEndPoint(NetworkSettings.MulticastGroup, NetworkSettings.MulticastPort);

                var interfacesAddresses = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(itf => itf.Supports(NetworkInterfaceComponent.IPv4) && itf.OperationalStatus == OperationalStatus.Up)
                    .SelectMany(itf => itf.GetIPProperties().UnicastAddresses.Where(address => address.Address.AddressFamily == AddressFamily.InterNetwork))
                    .Select(address => address.Address)
                    .ToList();

                Logger.WriteDebug("Multicast will use the following network interfaces: [{0}]".Fmt(string.Join(", ", interfacesAddresses.Select(address => address.ToString()).ToArray())));

                var clients = interfacesAddresses
                    .Select(address =>
                    {
                        var client = new UdpClient
                        {
                            ExclusiveAddressUse = false,
                        };
                        // Address reuse lets several sockets, including those in other processes
                        // on the same machine, bind the same multicast port.
                        client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                        client.Client.Bind(new IPEndPoint(address, NetworkSettings.MulticastPort));
                        // A time-to-live of 2 lets a datagram pass through at most one router.
                        client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 2);
                        client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(NetworkSettings.MulticastGroup, address));
                        client.BeginReceive(MulticastReceiveCallback, client);
                        return client;
                    });
                // ToArray runs the deferred Select, so binding happens here. Any failure jumps to
                // the catch before _udpClients is assigned.
                _udpClients = clients.ToArray();

                Logger.WriteDebug("Microkernel is listening on UDP Multicast: {0}:{1}".Fmt(NetworkSettings.MulticastGroup, NetworkSettings.MulticastPort));

                Send(new AnnouncementRequest());
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Unexpected exception while trying to listen on UDP Multicast: '{0}'".Fmt(_multicastEndPoint), ex);
                Logger.Write(MicrokernelLogs.ErrorBindingMulticast, new object[] { ex.Message });
            }
        }

        /// <summary>
        /// Handles only announcements from remote peers. For a peer that sends only topic lists,
        /// each listed topic is filled in with no filters, so the comparison below treats it the
        /// same as a peer that sends filters.
        /// </summary>
        private void SubscribeToReceiveRemoteAnnouncements()
        {
            MessageHubService.Subscribe("Microkernel", "__MkInstAnnounce", null, (message, remote) =>
            {
                if (!remote) { return; }
                var announcementMessage = JsonConvert.DeserializeObject<InstanceAnnouncementMessage>(message);
                if (announcementMessage.SubscribedTopicsWithFilters.Count == 0) { announcementMessage.SubscribedTopicsWithFilters = announcementMessage.SubscribedTopics.ToDictionary(topic => topic, topic => Enumerable.Empty<JObject>()); }
                if (announcementMessage.ForwardingSubscribedTopicsWithFilters.Count == 0) { announcementMessage.ForwardingSubscribedTopicsWithFilters = announcementMessage.ForwardingSubscribedTopics.ToDictionary(topic => topic, topic => Enumerable.Empty<JObject>()); } // backwards compatibility
                HandleRemoteInstanceAnnouncement(announcementMessage);
            }, toForward: true);
        }

        /// <summary>
        /// Only message version 1 is accepted. Names not already known, and names whose URI now
        /// maps to a different name, are ignored. A fresh instance is built from the stored
        /// connection data plus the announced content and skipped when the == check finds no change
        /// and no replacement is pending. Otherwise it is stored, announced as modified, and
        /// compared against the old instance.
        /// </summary>
        private void HandleRemoteInstanceAnnouncement(InstanceAnnouncementMessage msg)
        {
            if (msg.MessageVersion != 1) { return; }

            RemoteInstance remoteInstance;
            if (!RemoteInstances.TryGetValue(msg.InstanceName, out remoteInstance)) { return; }
            if (!IsKnownByUri(remoteInstance)) { return; }

            remoteInstance.LastContactUtc = DateTime.UtcNow;
            var updatedInstance = new RemoteInstance
            {
                InstanceName = remoteInstance.InstanceName,
                RemoteUris = remoteInstance.RemoteUris,
                IsManuallyConfigured = remoteInstance.IsManuallyConfigured,
                LastContactUtc = remoteInstance.LastContactUtc,
                HttpPrefix = msg.HttpPrefix,
                DatabasePort = msg.DatabasePort,
                Plugins = msg.Plugins,
                SubscribedTopicsWithFilters = msg.SubscribedTopicsWithFilters,
                ForwardingSubscribedTopicsWithFilters = msg.ForwardingSubscribedTopicsWithFilters,
                FailoverForInstance = msg.FailoverForInstance,
                IsFailoverPromoted = msg.IsFailoverPromoted,
                FailoverPromotedAt = msg.FailoverPromotedAt,
                IsManuallyPromoted = msg.IsManuallyPromoted,
            };
            if (!remoteInstance.HasReplacedKnownInstance && updatedInstance == remoteInstance) { return; }
            AddOrUpdateRemoteInstance(updatedInstance);
            OnRemoteInstanceModified(updatedInstance);
            // The old instance is passed as the known one so its HasReplacedKnownInstance flag
            // drives the comparison. The new object does not copy that flag, so after this
            // announcement the stored entry no longer carries it.
            UpdateSubscriptions(remoteInstance, updatedInstance);
        }

        private void ForwardMessage(RemoteInstance remoteInstance, string jsonMessage)
        {
            // Errors from the remote publish are logged and the message is dropped, with no retry.
            WithChannel(remoteInstance, channel =>
            {
                try
                {
                    channel.PublishMessage(jsonMessage);
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Could not forward message from Instance \"{0}\" to Instance \"{1}\". Error: {2}".Fmt(InstanceName, remoteInstance.InstanceName, ex.Message));
                }
            });
        }

        /// <summary>
        /// Loops until its token is cancelled or the service is disposed. Each pass takes up to 30
        /// messages, waiting up to an hour, and forwards them. Each failed batch adds one second of
        /// delay, up to 30 s, so three failures in a row wait 1, 2 and then 3 s. Success resets the
        /// delay to zero, and unexpected errors wait 10 s.
        /// </summary>
        private async void ForwardMessagesAsync(RemoteInstance remoteInstance, ISubscriptionQueue queue, CancellationToken cancellationToken)
        {
            var delaySeconds = 0;
            while (!(cancellationToken.IsCancellationRequested || _disposed))
            {
                try
                {
                    if (delaySeconds > 0) { await TaskEx.Delay(TimeSpan.FromSeconds(delaySeconds), cancellationToken); }
                    IList<QueuedMessage> messages = (await queue.TakeMessagesAsync(30, TimeSpan.FromHours(1), cancellationToken)).AsList();
                    // An empty batch loops again at once, and the take call itself does the
                    // waiting.
                    if (messages.Count == 0) { continue; }

                    var success = await ForwardMessagesAsync(messages, remoteInstance, queue, cancellationToken);
                    if (success)
                    {
                        delaySeconds = 0;
                        Logger.WriteDebug("Successfully handled {0} messages from topic \"{1}\" from Instance \"{2}\" to Instance \"{3}\".".Fmt(messages.Count, queue.Topic, InstanceName, remoteInstance.InstanceName));
                    }
                    else
                    {
                        delaySeconds = Math.Min(30, delaySeconds + 1);
                        Logger.WriteDebug("Failed to forward some messages from topic \"{0}\" from Instance \"{1}\" to Instance \"{2}\". Retrying in {3} seconds.".Fmt(queue.Topic, InstanceName, remoteInstance.InstanceName, delaySeconds));
                    }
                }
                catch (TaskCanceledException)
                {
                    Logger.WriteDebug("Cancellation was requested. Stopped forwarding messages from topic \"{0}\" from Instance \"{1}\" to Instance \"{2}\".".Fmt(queue.Topic, InstanceName, remoteInstance.InstanceName));
                    break;
                }
                catch (ObjectDisposedException)
                {
                    Logger.WriteDebug("Subscription to forward messages from topic \"{0}\" from Instance \"{1}\" to Instance \"{2}\" was disposed. Stopped forwarding messages.".Fmt(queue.Topic, InstanceName, remoteInstance.InstanceName));
                    break;
                }
                catch (Exception ex)
                {
                    delaySeconds = 10;
                    Logger.WriteDebug("Error while trying to forward messages from topic \"{0}\" from Instance \"{1}\" to Instance \"{2}\".".Fmt(queue.Topic, InstanceName, remoteInstance.InstanceName), ex);
                }
            }

            // Also reached after either break above, and when _disposed stops the loop.
            Logger.WriteDebug("Cancellation was requested. Stopped forwarding messages from topic \"{0}\" from Instance \"{1}\" to Instance \"{2}\".".Fmt(queue.Topic, InstanceName, remoteInstance.InstanceName));
        }

        /// <summary>
        /// Publishes the messages in order over one channel. Because Select is lazy, TakeWhile
        /// stops publishing at the first failure or cancellation. Only the published prefix is
        /// consumed, so the rest stays queued in order. For example, with five messages where the
        /// third fails, two are consumed and false is returned.
        /// </summary>
        private async Task<bool> ForwardMessagesAsync(ICollection<QueuedMessage> messages, RemoteInstance remoteInstance, ISubscriptionQueue queue, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            var consumedMessages = WithChannel(remoteInstance, channel =>
            {
                return messages.Select(message =>
                {
                    try
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return null;
                        }

                        channel.PublishMessage(message.Message);
                        return message;
                    }
                    catch
                    {
                        return null;
                    }
                }).TakeWhile(message => message != null).ToArray();
            });

            await queue.ConsumeMessagesAsync(consumedMessages);
            return messages.Count == consumedMessages.Length;
        }

        private bool IsRoutingTo(RemoteInstance instance)
        {
            // Checks the routes of the local resolved instance. A peer listed there also receives
            // this instance's forwarding subscriptions.
            return MicrokernelInstance.ResolvedInstance.Routes.Contains(instance.InstanceName);
        }

        private bool IsKnownByUri(RemoteInstance remoteInstance)
        {
            RemoteInstance knowByUri;
            // True only when the peer's HTTP URI maps to an entry with the same name, so an
            // instance that lost its URI to another name is treated as unknown.
            return RemoteInstancesByUri.TryGetValue(remoteInstance.RemoteHttpUri, out knowByUri) && knowByUri.InstanceName == remoteInstance.InstanceName;
        }

        #region Microkernel Instance sends its announcement via...

        private void AnnounceViaMulticast(ResolvedInstance instance)
        {
            // The multicast message carries only the name and the HTTP address. Plugins, topics
            // and failover state travel through the message hub.
            Send(new InstanceAnnouncement
            {
                InstanceName = instance.Instance.Name,
                HttpAddress = HttpAddress
            });
        }

        /// <summary>
        /// Here we just publish our announcement message on the message hub, no exceptions
        /// will be thrown even if no one subscribes to it. Remote instances will forward
        /// our messages to their remote instances, if we are configured as one of the
        /// remote's routes.
        /// </summary>
        private void AnnounceViaMessageHub(ResolvedInstance instance)
        {
            // The plain topic lists are sent alongside the filter dictionaries so that peers which
            // read only the lists still get the topics.
            var subscribedTopicsWithFilters = MessageHubService.GetSubscribedTopics();
            var forwardingSubscribedTopicsWithFilters = MessageHubService.GetForwardingSubscribedTopics();
            MessageHubService.PublishAsync(new InstanceAnnouncementMessage
            {
                InstanceName = instance.Instance.Name,
                HttpPrefix = NetworkSettings.HttpPrefix,
                DatabasePort = PersistenceInfo.LocalDatabasePort,
                Plugins = PluginsManager.PluginInstances.ToList().Select(LocalPluginToRemotePlugin),
                SubscribedTopics = subscribedTopicsWithFilters.Keys, // backwards compatibility
                SubscribedTopicsWithFilters = subscribedTopicsWithFilters,
                ForwardingSubscribedTopics = forwardingSubscribedTopicsWithFilters.Keys, // backwards compatibility
                ForwardingSubscribedTopicsWithFilters = forwardingSubscribedTopicsWithFilters,
                IsFailoverPromoted = FailoverManager.Status.IsPromoted,
                FailoverForInstance = FailoverManager.FailoverForInstance,
                FailoverPromotedAt = FailoverManager.Status.LastPromotedAt,
                IsManuallyPromoted = FailoverManager.Status.IsManuallyPromoted,
            });
        }

        private RemotePlugin LocalPluginToRemotePlugin(Plugins.PluginInstance plugin)
        {
            // Turns a local plugin into its announced form. ServiceContractFullName is null when
            // the plugin has no service contract.
            return new RemotePlugin
            {
                AssemblyFile = plugin.Descriptor.AssemblyFile,
                ShortName = plugin.Descriptor.ShortName,
                Version = plugin.Descriptor.Version,
                ServiceContractFullName = plugin.Descriptor.ServiceContract != null ? plugin.Descriptor.ServiceContract.FullName : null,
                NodeName = plugin.Context.NodeName,
                ServiceLogicalName = plugin.Context.ServiceLogicalName,
                Alias = plugin.Context.Alias,
                RemoteHttpUri = ServiceManager.GetHttpEndpoint(plugin.Id),
                State = plugin.State,
                WebHostPath = plugin.WebHostPath,
            };
        }

        #endregion

        #region *Channel methods to keep working channel instances open

        /// <summary>
        /// Opens a channel for one action and always closes it, even when the action throws.
        /// </summary>
        private void WithChannel(RemoteInstance instance, Action<IMicrokernelService> action)
        {
            var communicationChannel = OpenCommunicationChannel(instance);
            try
            {
                action(communicationChannel);
            }
            finally
            {
                CloseCommunicationChannel(communicationChannel);
            }
        }

        /// <summary>
        /// Works like the action overload but returns the function's result, closing the channel in
        /// the same way.
        /// </summary>
        private T WithChannel<T>(RemoteInstance instance, Func<IMicrokernelService, T> func)
        {
            var communicationChannel = OpenCommunicationChannel(instance);
            try
            {
                return func(communicationChannel);
            }
            finally
            {
                CloseCommunicationChannel(communicationChannel);
            }
        }

        private void WithLock(string remoteInstanceName, Action action)
        {
            // The lock object is created before GetOrAdd, but only the stored one is locked, so
            // every caller for a given name shares the same lock.
            lock (_remoteInstanceLocks.GetOrAdd(remoteInstanceName, new object()))
            {
                action();
            }
        }

        #endregion

        private void FireFailoverReplicationRequestedEvent(string instanceName, Plugins.PluginInstance pluginInstance)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var fireEvent = FailoverReplicationRequested;
            if (fireEvent != null)
            {
                fireEvent(instanceName, pluginInstance);
            }
        }
    }
}
