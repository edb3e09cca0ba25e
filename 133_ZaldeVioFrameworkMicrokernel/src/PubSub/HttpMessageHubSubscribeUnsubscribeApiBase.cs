/*
 * Routes HTTP requests for a message hub's subscribe, durable-subscribe and unsubscribe actions,
 * choosing a handler by one path segment and passing any other action to the base class. Each
 * handler requires POST, parses the JSON body or the final path segment, and then calls a virtual
 * Internal method that talks to the hub. Subscribing creates a session, registers it with the hub,
 * stores it in the shared Sessions map under its SessionId, and returns that id as JSON.
 * Unsubscribing finds the session by id, removes its hub subscription, then removes and disposes
 * the session. Derived classes can override the Internal methods to change how sessions are
 * created or removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// HTTP-Based <see cref="IPubSubService"/> client API
    /// </summary>
    public abstract class HttpMessageHubSubscribeUnsubscribeApiBase : HttpMessageHubApiBase
    {
        protected const string SubscribeActionName = "subscribe";
        protected const string SubscribleDurableActionName = "subscribedurable";
        protected const string UnsubscribeActionName = "unsubscribe";
        protected const string ListenActionName = "listen";

        protected HttpMessageHubSubscribeUnsubscribeApiBase(string name, IMessageHubService messageHubService, IScheduler scheduler)
            : base(name, messageHubService, scheduler)
        {
            // Keys compare case-insensitively, so "Subscribe" and "SUBSCRIBE" reach the same
            // handler. ListenActionName is not registered here, so listen requests fall through to
            // the base class.
            _handlers = new Dictionary<string, Func<HttpListenerContext, Task>>(StringComparer.InvariantCultureIgnoreCase)
            {
                { SubscribeActionName, HandleSubscribeRequestAsync },
                { SubscribleDurableActionName, HandleSubscribeDurableRequestAsync },
                { UnsubscribeActionName, HandleUnsubscribeRequestAsync }
            };
        }

        private readonly Dictionary<string, Func<HttpListenerContext, Task>> _handlers;

        public override async Task HandleAsync(HttpListenerContext ctx)
        {
            // The action name is the fourth path segment (index 3).
            var action = ctx.Request.GetSegments()[3];
            Func<HttpListenerContext, Task> handlerAsync;
            if (_handlers.TryGetValue(action, out handlerAsync))
            {
                await handlerAsync(ctx);
            }
            else
            {
                await base.HandleAsync(ctx);
            }
        }

        private async Task HandleSubscribeRequestAsync(HttpListenerContext ctx)
        {
            if (!ctx.Request.IsMethod("POST"))
            {
                throw new HttpMethodNotAllowedException(
                    "Unacceptable HTTP Method. Expected \"POST\", but found {0}.".Fmt(ctx.Request.HttpMethod));
            }

            // The whole body is read and parsed before validation. A missing or blank Topic throws
            // InvalidDataException before the hub is touched.
            var subscriptionData = ParseSubscriptionData(ParseJson(await ctx.Request.ReadPostDataAsync()));
            await InternalSubscribeAsync(subscriptionData, ctx.Response);
        }

        /// <summary>
        /// Filters holds compact JSON text, or null when the request gave no usable filters.
        /// </summary>
        protected class SubscriptionData
        {
            public string Topic { get; set; }
            public string Filters { get; set; }
        }

        protected class DurableSubscriptionData : SubscriptionData
        {
            public string SubscriberId { get; set; }
            public SubscriptionOptions Options { get; set; }
        }

        private async Task HandleSubscribeDurableRequestAsync(HttpListenerContext ctx)
        {
            if (!ctx.Request.IsMethod("POST"))
            {
                throw new HttpMethodNotAllowedException(
                    "Unacceptable HTTP Method. Expected \"POST\", but found {0}.".Fmt(ctx.Request.HttpMethod));
            }

            var subscriptionData = ParseDurableSubscriptionData(ParseJson(await ctx.Request.ReadPostDataAsync()));
            await InternalSubscribeDurableAsync(subscriptionData, ctx.Response);
        }

        protected virtual async Task InternalSubscribeAsync(SubscriptionData subscriptionData, HttpListenerResponse response)
        {
            var session = new VolatileHttpSubscriptionSession(subscriptionData.Topic);
            // The subscriber id comes from the new session, not from the request. Each delivered
            // message is posted to the session, and the fromRemote flag is ignored.
            Hub.Subscribe(session.SubscriberId, subscriptionData.Topic, subscriptionData.Filters, (message, fromRemote) => session.PostEvent(message), false);
            // Indexer assignment replaces any existing entry with the same id instead of throwing.
            Sessions[session.SessionId] = session;
            var responseData = GetSubscriptionResponseData(session);
            await response.WriteAsync(responseData, "application/json", true, true);
        }

        protected virtual async Task InternalSubscribeDurableAsync(DurableSubscriptionData subscriptionData, HttpListenerResponse response)
        {
            // Unlike the volatile path, the subscriber id and options come from the request. The
            // hub's durable subscription result is wrapped in the session.
            var session = new DurableHttpSubscriptionSession(Hub.SubscribeDurable(subscriptionData.SubscriberId, subscriptionData.Topic, subscriptionData.Filters, subscriptionData.Options, false));
            Sessions[session.SessionId] = session;
            var responseData = GetSubscriptionResponseData(session);
            await response.WriteAsync(responseData, "application/json", true, true);
        }

        protected static SubscriptionData ParseSubscriptionData(JObject json)
        {
            var jt = json["Topic"];
            var jf = json["Filters"];
            // A Topic that is present but only whitespace, such as "  ", is rejected the same way
            // as a missing one.
            if (jt == null || string.IsNullOrWhiteSpace(jt.ToString()))
            {
                throw new InvalidDataException("Subscription request has no \"{0}\" property.".Fmt("Topic"));
            }

            // Filters are kept only when the token has child values. For example, {"a":1} becomes
            // the text {"a":1}, while a plain string value or an empty object becomes null.
            return new SubscriptionData
            {
                Topic = jt.ToString(),
                Filters = jf != null && jf.HasValues ? jf.ToString(Formatting.None) : null,
            };
        }

        protected static DurableSubscriptionData ParseDurableSubscriptionData(JObject json)
        {
            var jsid = json["SubscriberId"];
            var jso = json["SubscriptionOptions"];
            // SubscriberId is checked before Topic, so a request missing both reports
            // SubscriberId.
            if (jsid == null || string.IsNullOrWhiteSpace(jsid.ToString()))
            {
                throw new InvalidDataException("Durable Subscription request has no \"{0}\" property.".Fmt("SubscriberId"));
            }
            var data = ParseSubscriptionData(json);
            // Options stays null when SubscriptionOptions is absent. Otherwise, a failed
            // conversion surfaces as InvalidDataException.
            return new DurableSubscriptionData
            {
                Topic = data.Topic,
                Filters = data.Filters,
                SubscriberId = jsid.ToString(),
                Options = jso != null ? ParseThrowing<SubscriptionOptions>(jso) : null,
            };
        }

        protected static string GetSubscriptionResponseData(IHttpSubscriptionSession session)
        {
            // Produces a single-property object with the session id as a string and no whitespace.
            return new JObject { { "SessionId", session.SessionId.ToString() } }.ToString(Formatting.None);
        }

        private async Task HandleUnsubscribeRequestAsync(HttpListenerContext ctx)
        {
            if (!ctx.Request.IsMethod("POST"))
            {
                throw new HttpMethodNotAllowedException(
                    "Unacceptable HTTP Method. Expected \"POST\", but found {0}.".Fmt(ctx.Request.HttpMethod));
            }

            // The session id is taken from the last path segment, not the body.
            var sessionId = ParseGuid(ctx.Request.GetSegments().Last());

            await InternalUnsubscribeAsync(sessionId);
        }

        protected virtual Task InternalUnsubscribeAsync(Guid sessionId)
        {
            // These steps run in order on a background task. The session's SubscriberId and Topic
            // are read for the hub call before the session is removed and disposed.
            return TaskEx.Run(() =>
            {
                var session = GetSessionByGuid(sessionId);
                Hub.Unsubscribe(session.SubscriberId, session.Topic, true);
                RemoveAndDisposeSessionByGuid(sessionId);
            });
        }

        protected static T ParseThrowing<T>(JToken json)
        {
            try
            {
                return json.ToObject<T>();
            }
            catch (Exception ex)
            {
                // Any conversion error becomes InvalidDataException naming the target type, with
                // the original exception kept as the inner one. Callers therefore see a single
                // exception type for bad request data.
                throw new InvalidDataException("Could not convert json to {0}.".Fmt(typeof(T)), ex);
            }
        }
    }
}
