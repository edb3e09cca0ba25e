/*
 * Lets plugins call each other in a request-response style over a message hub. A requester turns a
 * request into JSON, adds an "@RPC" block carrying a Request flag, its own plugin id and a fresh
 * correlation token, and parks a pending state under that token. It then waits with timeouts,
 * first for an acknowledgment and then for the response. A receiver registered through
 * SubscribeToRequests acknowledges each request at once, runs its handler and publishes either a
 * Response or a Nack. Replies come back through one response subscription per topic and are routed
 * to the pending state by correlation token and flag.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    ///     Plugin message broker providing services for communication between plugins using request-response pattern.
    /// </summary>
    [Serializable]
    public class PluginRequestResponseMessageHub : IRequestResponseMessageHub
    {
#region Constants and Fields
        private const string ApiPropertyName                                           = "Api";
        private const string RootPropertyName                                          = "@RPC";
        private const string FlagPropertyName                                          = "Flag";
        private const string TopicPropertyName                                         = "Topic";
        private const string RequesterIdPropertyName                                   = "RequesterId";
        private const string CorrelationTokenPropertyName                              = "CorrelationToken";
        private const string AckFlag                                                   = "Ack";
        private const string NackFlag                                                  = "Nack";
        private const string RequestFlag                                               = "Request";
        private const string ResponseFlag                                              = "Response";
        private const Formatting JsonFormat                                            = Newtonsoft.Json.Formatting.None;
        private const string ResponseFilter                                            = "{{\"@RPC\":{{\"RequesterId\":\"{0}\",\"Flag\":[\"Ack\",\"Nack\",\"Response\"]}}}}";
        /// <summary>
        /// Acknowledgment template whose placeholders take topic, api, requester id and correlation
        /// token, in that order.
        /// </summary>
        private const string AcknowledgmentMessage                                     = "{{\"Topic\":\"{0}\",\"Api\":\"{1}\",\"@RPC\":{{\"Flag\":\"Ack\",\"RequesterId\":\"{2}\",\"CorrelationToken\":\"{3}\"}}}}";
        [NonSerialized] private static JsonSerializer _serializer;
#endregion

#region Methods
        /// <summary>
        ///     Initializes a new instance of the <see cref="PluginRequestResponseMessageHub" /> class.
        /// </summary>
        /// <param name="messageHub">Target message hub.</param>
        /// <param name="pluginId">Plugin identifier.</param>
        public PluginRequestResponseMessageHub(IMessageHubService messageHub, Guid pluginId)
        {
            PluginId                    = pluginId;
            // The plugin Guid as text identifies this hub as requester, both in outgoing @RPC
            // blocks and in the response filter.
            RequesterId                 = pluginId.ToString();
            MessageHub                  = messageHub;
            PendingRequests             = new ConcurrentDictionary<string, PendingRequestState>();
            ResponseReceiverSubscriptions = new ConcurrentDictionary<string, Lazy<IDisposable>>();
            RequestReceiverSubscriptions  = new ConcurrentDictionary<RequestSubscriptionKey, RequestSubscription>();
        }
#endregion

#region Properties
        /// <summary>
        /// Created on first use from the shared hub serializer settings and reused for every
        /// conversion to and from JObject in this class.
        /// </summary>
        private static JsonSerializer   Serializer                   => _serializer ?? (_serializer = JsonSerializer.Create(MessageHubJsonSerializerSettings.Instance));

        /// <summary>
        ///     Gets the remote publish delegate.
        /// </summary>
        /// <value>
        ///     The remote publish delegate.
        /// </value>
        private Func<string, bool, int> RemotePublishDelegate => _remotePublishDelegate ?? (_remotePublishDelegate = MessageHub.Publish);
        /// <summary>
        /// Backing field for RemotePublishDelegate; the hub's Publish method group is bound once
        /// and reused. Its int result is treated as the number of receivers reached.
        /// </summary>
        private Func<string, bool, int>? _remotePublishDelegate;
        /// <summary>
        /// Gets the plugin identifier.
        /// </summary>
        /// <value>
        /// The plugin identifier.
        /// </value>
        private Guid                  PluginId       { get; }

        /// <summary>
        ///     Gets the message hub.
        /// </summary>
        /// <value>
        ///     The message hub.
        /// </value>
        private IMessageHubService MessageHub { get; }

        /// <summary>
        /// Gets the pending requests.
        /// </summary>
        /// <value>
        /// The pending requests.
        /// </value>
        private ConcurrentDictionary<string, PendingRequestState> PendingRequests { get; }
        /// <summary>
        /// Gets the receiver subscriptions.
        /// </summary>
        /// <value>
        /// The receiver subscriptions.
        /// </value>
        private ConcurrentDictionary<string, Lazy<IDisposable>> ResponseReceiverSubscriptions { get; }

        /// <summary>
        /// Gets the request receiver subscriptions.
        /// </summary>
        /// <value>
        /// The request receiver subscriptions.
        /// </value>
        private ConcurrentDictionary<RequestSubscriptionKey, RequestSubscription> RequestReceiverSubscriptions { get; }

        /// <summary>
        ///     Gets the requester identifier.
        /// </summary>
        /// <value>
        ///     The requester identifier.
        /// </value>
        private string RequesterId { get; }
#endregion

#region IRequestResponseMessageHub Implementation
        /// <inheritdoc />
        public Task<TResponse> PublishRequestAsync<TResponse>(RequestBase request)
        {
            return PublishRequestAsync<TResponse>(request, null);
        }

        /// <inheritdoc />
        public async Task<TResponse> PublishRequestAsync<TResponse>(RequestBase request, PublishRequestOptions? options)
        {
            // One response subscription per topic: the Lazy wrapper matters because GetOrAdd may
            // run CreateResponseSubscription more than once under contention, and only the stored
            // Lazy is initialized here, so the hub sees a single Subscribe per topic.
            ResponseReceiverSubscriptions.GetOrAdd(request.Topic, CreateResponseSubscription).Initialize();
            // A new Guid per call keeps tokens unique, so the GetOrAdd below always adds a fresh
            // state.
            var correlationToken = Guid.NewGuid().ToString();
            var requestMessage   = JObject.FromObject(request, Serializer)
                                          .With(RootPropertyName,
                                                new JObject
                                                {
                                                    [FlagPropertyName]                = RequestFlag,
                                                    [RequesterIdPropertyName]         = RequesterId,
                                                    [CorrelationTokenPropertyName]    = correlationToken
                                                });
            // The state is registered before publishing so that an acknowledgment or response
            // arriving immediately still finds its entry.
            var requestState = PendingRequests.GetOrAdd(correlationToken, new PendingRequestState(correlationToken));
            var published    = await PublishAsync(requestMessage).ConfigureAwait(false);

            // A count of zero or less means nobody received the request; the pending entry is
            // dropped so it does not linger, and NoSubscribersException is thrown.
            if (published <= 0)
            {
                PendingRequests.TryRemove(correlationToken, out requestState);
                throw new NoSubscribersException();
            }

            // Null options fall back to a default-constructed PublishRequestOptions and its
            // timeouts.
            options = options ?? new();

            // Acknowledgment is awaited first with its own timeout; a Nack faults this task and
            // its exception propagates out of the await.
            await WaitOrThrow(requestState.Acknowledgment.Task,
                                     options.AcknowledgmentTimeout,
                                     correlationToken,
                                     () => AcknowledgmentTimeout()).ConfigureAwait(false);
            // Only after the acknowledgment does the response timeout start counting.
            var responseMessage = await WaitOrThrow(requestState.Response.Task,
                                                    options.ResponseTimeout,
                                                    correlationToken,
                                                    ResponseTimeout).ConfigureAwait(false);
            // The response message still carries the @RPC, Api and Topic properties; ToObject maps
            // whatever matches TResponse.
            return responseMessage.ToObject<TResponse>(Serializer);
        }

        private static Exception ResponseTimeout()
        {
            return new RequestTimeoutException();
        }

        private static Exception AcknowledgmentTimeout()
        {
            return new AcknowledgmentTimeoutException();
        }

        /// <inheritdoc />
        public void SubscribeToRequests<TRequest, TResponse>(string topic, string api, Func<TRequest, TResponse> callback)
        {
            // The null is cast to JObject? to select the private overload instead of the string or
            // object overloads.
            SubscribeToRequests(topic, api, (JObject?)null, callback);
        }

        /// <inheritdoc />
        public void SubscribeToRequests<TRequest, TResponse>(string topic, string api, string? filter, Func<TRequest, TResponse> callback)
        {
            // A blank or whitespace filter means no extra filter; any other text must be valid
            // JSON, or JObject.Parse throws.
            var jsonFilter = string.IsNullOrWhiteSpace(filter) ? null : JObject.Parse(filter);
            SubscribeToRequests(topic, api, jsonFilter, callback);
        }

        /// <inheritdoc />
        public void SubscribeToRequests<TRequest, TResponse>(string topic, string api, object? filter, Func<TRequest, TResponse> callback)
        {
            // An object filter is converted with the shared serializer, so its property names
            // follow the hub settings.
            var jsonFilter = filter == null ? null : JObject.FromObject(filter, Serializer);
            SubscribeToRequests(topic, api, jsonFilter, callback);
        }
#endregion

        /// <summary>
        /// Swallows any exception from the handler and reports it as false with a default result,
        /// which GetResponse turns into a Nack.
        /// </summary>
        private static bool TryInvoke<T, TResult>(Func<T, TResult> func, T arg, out TResult? result)
        {
            try
            {
                result = func(arg);
                return true;
            }
            catch
            {
                result = default;
                return false;
            }
        }

        private static JObject GetResponse<TRequest, TResponse>(Func<TRequest, TResponse> handler, TRequest request)
        {
            if (TryInvoke(handler, request, out var response))
            {
                return JObject.FromObject(response, Serializer)
                              .With(RootPropertyName, new JObject
                              {
                                  [FlagPropertyName] = ResponseFlag
                              });
            }

            return new JObject()
                  .With(RootPropertyName, new JObject
                  {
                      [FlagPropertyName] = NackFlag
                  });
        }

        private Task<int> PublishAsync(JToken message)
        {
            // The StringEnumConverter makes enum values go out as their names, and JsonFormat
            // gives single-line text.
            var converter   = MessageHubJsonSerializerSettings.StringEnumConverterInstance;
            return PublishAsync(message.ToString(JsonFormat, converter));
        }

        private Task<int> PublishAsync(string message)
        {
            // The publish delegate is run on a pool thread to get a Task (as PluginMessageHub does): its
            // BeginInvoke/EndInvoke on the hub's cross-domain proxy aborts Mono. The false argument is
            // passed as the delegate's boolean parameter.
            return TaskEx.Run(() => RemotePublishDelegate(message, false));
        }

        /// <summary>
        /// Races the awaited task against a delay of the given length. If the delay finishes first,
        /// the pending entry for the token is removed and the factory's exception is thrown.
        /// Example: with a 5 s timeout and a reply after 2 s, the task wins, and the 5 s timer is
        /// cancelled so it does not keep running.
        /// </summary>
        private async Task<T> WaitOrThrowAsync<T>(Task<T> task, TimeSpan time, string token, Func<Exception> exceptionFactory)
        {
            using var cts = new CancellationTokenSource();

            if (await TaskEx.WhenAny(task, TaskEx.Delay(time, cts.Token)).ConfigureAwait(false) != task)
            {
                PendingRequests.TryRemove(token, out var _);
                throw exceptionFactory();
            }

            // Stops the delay timer once the real task has won.
            cts.Cancel();
            // Awaiting the completed task surfaces its result or rethrows its exception, such as a
            // Nack.
            return await task.ConfigureAwait(false);
        }

        private Task<T> WaitOrThrow<T>(Task<T> task, TimeSpan time, string token, Func<Exception> exceptionFactory)
        {
            // A task that is already finished, because a reply came before the wait began, is
            // returned directly without starting a timer.
            if (task.IsCompleted)
            {
                return task;
            }

            return WaitOrThrowAsync(task, time, token, exceptionFactory);
        }

        /// <summary>
        /// An acknowledgment only completes the Acknowledgment source; the entry stays registered
        /// because the response is still expected.
        /// </summary>
        private void HandleAcknowledgment(string token)
        {
            // ReSharper disable once InconsistentlySynchronizedField
            if (PendingRequests.TryGetValue(token, out var request))
            {
                request.Acknowledgment.TrySetResult(AckFlag);
            }
        }

        /// <summary>
        /// A Nack ends the request: the entry is removed and both sources are faulted, so whichever
        /// wait is active throws NegativeAcknowledgmentException.
        /// </summary>
        private void HandleNegativeAcknowledgment(string token)
        {
            // ReSharper disable once InconsistentlySynchronizedField
            if (PendingRequests.TryRemove(token, out var request))
            {
                var exception = new NegativeAcknowledgmentException();
                request.Response.TrySetException(exception);
                request.Acknowledgment.TrySetException(exception);
            }
        }

        /// <summary>
        /// Removes the entry and completes the response. The acknowledgment is also completed so
        /// that a requester still waiting for Ack continues straight to the response.
        /// </summary>
        private void HandleResponse(string token, JObject message)
        {
            // ReSharper disable once InconsistentlySynchronizedField
            if (PendingRequests.TryRemove(token, out var request))
            {
                request.Response.TrySetResult(message);
                request.Acknowledgment.TrySetResult(ResponseFlag);
            }
        }

        private void ResolvePendingRequest(string jsonMessage, bool _)
        {
            var message = JObject.Parse(jsonMessage);
            var rootNode         = message[RootPropertyName];
            var correlationToken = (string)rootNode[CorrelationTokenPropertyName];

            if (string.IsNullOrWhiteSpace(correlationToken))
            {
                return;
            }

            var flag           = (string)rootNode[FlagPropertyName];
            // Flags are compared ignoring case, so "ack" and "ACK" count as Ack; any other flag is
            // silently ignored.
            var responseComparer = StringComparer.InvariantCultureIgnoreCase;

            if (responseComparer.Equals(flag, AckFlag))
            {
                HandleAcknowledgment(correlationToken);
                return;
            }

            if (responseComparer.Equals(flag, NackFlag))
            {
                HandleNegativeAcknowledgment(correlationToken);
                return;
            }

            if (responseComparer.Equals(flag, ResponseFlag))
            {
                HandleResponse(correlationToken, message);
            }
        }

        /// <summary>
        /// The Subscribe side effect is deferred into the Lazy so that only the instance stored in
        /// the dictionary ever registers with the hub.
        /// </summary>
        private Lazy<IDisposable> CreateResponseSubscription(string topic)
        {
            return new(() =>
                       {
                           var wrapper = DelegateWrapper.Wrap<string, bool>(ResolvePendingRequest);
                           // Listens on the "/Responses" channel for this topic, and the formatted
                           // filter keeps other plugins' replies out. The wrapper is returned as
                           // the IDisposable held for the subscription.
                           MessageHub.Subscribe(PluginId, "/Responses", topic, ResponseFilter.Fmt(RequesterId), wrapper.Handle);
                           return wrapper;
                       });
        }

        /// <summary>
        /// Listens on the "/Requests/{api}" channel for the topic, using the key's combined filter,
        /// which already includes Api and the Request flag, serialized to text.
        /// </summary>
        private RequestSubscription CreateRequestSubscription(RequestSubscriptionKey key)
        {
            return new(key.Filter,
                       key.Handler,
                       new(() =>
                           {
                               var wrapper = DelegateWrapper.Wrap(key.Callback);
                               var filter = key.Filter.ToString(JsonFormat,
                                                                MessageHubJsonSerializerSettings.StringEnumConverterInstance);
                               MessageHub.Subscribe(PluginId, $"/Requests/{key.Api}", key.Topic, filter, wrapper.Handle);
                               return wrapper;
                           }));
        }

        /// <summary>
        /// AddOrUpdate calls this when the same topic and api are subscribed again. The existing
        /// subscription is kept only if both the filter (deep JSON equality) and the handler
        /// delegate are unchanged; otherwise the old hub subscription is disposed if it was ever
        /// created and a new one replaces it.
        /// </summary>
        private RequestSubscription UpdateRequestSubscription(RequestSubscriptionKey key, RequestSubscription existing)
        {
            if (JToken.EqualityComparer.Equals(key.Filter, existing.Filter) && key.Handler == existing.Handler)
            {
                return existing;
            }

            if (existing.Subscription.IsValueCreated)
            {
                existing.Subscription.Value.Dispose();
            }

            return CreateRequestSubscription(key);
        }

        /// <summary>
        /// Wraps a typed handler into the raw hub callback that serves one incoming request end to
        /// end: acknowledge, invoke, reply.
        /// </summary>
        private Action<string, bool> ToSubscribeCallback<TRequest, TResponse>(Func<TRequest, TResponse> handler)
        {
            return (message, remote) =>
                   {
                       var messageJson      = JObject.Parse(message);
                       var rootNode         = messageJson[RootPropertyName];
                       var correlationToken = (string)rootNode[CorrelationTokenPropertyName];

                       // Requests without a correlation token cannot be answered and are dropped.
                       if (string.IsNullOrWhiteSpace(correlationToken))
                       {
                           return;
                       }

                       var api         = messageJson[ApiPropertyName];
                       var topic       = messageJson[TopicPropertyName];
                       var requesterId = (string)rootNode[RequesterIdPropertyName];
                       #pragma warning disable CS4014
                       // The Ack is published without awaiting, before the handler runs, so the
                       // requester's acknowledgment wait can finish while a slow handler is still
                       // working.
                       PublishAsync(AcknowledgmentMessage.Fmt(topic, api, requesterId, correlationToken));
                       #pragma warning restore CS4014
                       // The whole message, @RPC node included, is handed to ToObject; only
                       // members matching TRequest are filled.
                       var request  = messageJson.ToObject<TRequest>(Serializer);
                       // The reply copies Api and Topic from the request so it reaches the
                       // requester's response subscription for that topic.
                       var response = GetResponse(handler, request)
                                     .With(ApiPropertyName, api).With(TopicPropertyName, topic);
                       #pragma warning disable CS4014
                       ((JObject)response[RootPropertyName]).With(RequesterIdPropertyName, requesterId)
                                                            .With(CorrelationTokenPropertyName, correlationToken);
                       // This sets RequesterId and CorrelationToken on the reply's @RPC node,
                       // which the requester's filter and ResolvePendingRequest need in order to
                       // match it. The reply is published without awaiting, like the Ack.
                       PublishAsync(response);
                       #pragma warning restore CS4014
                   };
        }

        /// <summary>
        /// Each call builds a fresh key and callback. Because key equality looks only at topic and
        /// api, a repeated call for the same pair goes through UpdateRequestSubscription instead of
        /// adding a second subscription.
        /// </summary>
        private void SubscribeToRequests<TRequest, TResponse>(string topic, string api, JObject? filter, Func<TRequest, TResponse> callback)
        {
            var      subscriptionCallback = ToSubscribeCallback(callback);
            // A null filter is allowed despite the null-forgiving operator, because GetApiFilter
            // starts from an empty object in that case.
            var      key                  = new RequestSubscriptionKey(topic, api, filter!, callback, subscriptionCallback);
            Lazy<IDisposable> subscription= RequestReceiverSubscriptions.AddOrUpdate(key,
                                                         CreateRequestSubscription,
                                                         UpdateRequestSubscription).Subscription;
            subscription.Initialize();
        }
#region Nested Types
        /// <summary>
        /// Held per correlation token. As a struct it is copied on every dictionary read, but the
        /// copies share the same two TaskCompletionSource instances, so completing one is seen by
        /// the awaiting requester.
        /// </summary>
        private readonly struct PendingRequestState
        {
            public PendingRequestState(string token)
            {
                Token           = token;
                Response        = new();
                Acknowledgment  = new();
            }

            [UsedImplicitly(ImplicitUseTargetFlags.Itself)]
            [ExcludeFromCodeCoverage]
            public string                         Token           { get; }
            public TaskCompletionSource<JObject> Response        { get; }
            public TaskCompletionSource<string>  Acknowledgment  { get; }
        }
        /// <summary>
        /// Dictionary key for request subscriptions: equality and hash use only Api and Topic,
        /// while Filter, Handler and Callback ride along for creating or comparing the
        /// subscription.
        /// </summary>
        private readonly struct RequestSubscriptionKey : IEquatable<RequestSubscriptionKey>
        {
            private static readonly JObject RequestFilter = new()
                                                            {
                                                                [FlagPropertyName] = RequestFlag
                                                            };

            public RequestSubscriptionKey(string topic, string api, JObject rawFilter, Delegate handler, Action<string, bool> callback)
            {
                var filter = GetApiFilter(api, rawFilter);

                Topic    = topic;
                Api      = api;
                Filter   = filter;
                Handler  = handler;
                Callback = callback;
            }

            public string                   Api      { get; }
            public string                   Topic    { get; }
            public JObject                  Filter   { get; }
            public Delegate                 Handler  { get; }
            public Action<string, bool>     Callback { get; }

            public bool Equals(RequestSubscriptionKey other)
            {
                return string.Equals(Api, other.Api) && string.Equals(Topic, other.Topic);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Combines the two string hashes with the usual multiply-by-397 XOR; unchecked
                    // lets the multiplication wrap instead of overflowing.
                    return (Api.GetHashCode()*397) ^ Topic.GetHashCode();
                }
            }

            private static JObject GetApiFilter(string  api, JObject? rawFilter)
            {
                return (rawFilter ?? new()).With(ApiPropertyName, api).With(RootPropertyName, RequestFilter);
            }
        }
        /// <summary>
        /// Stored value for a request subscription; Filter and Handler are kept so
        /// UpdateRequestSubscription can tell whether a resubscribe changed anything. The Lazy
        /// delays the hub Subscribe call.
        /// </summary>
        private readonly struct RequestSubscription
        {
            public RequestSubscription(JObject filter, Delegate handler, Lazy<IDisposable> subscription)
            {
                Filter       = filter;
                Handler      = handler;
                Subscription = subscription;
            }

            public JObject                  Filter       { get; }
            public Delegate                 Handler      { get; }
            public Lazy<IDisposable>        Subscription { get; }
        }
#endregion
    }
}
