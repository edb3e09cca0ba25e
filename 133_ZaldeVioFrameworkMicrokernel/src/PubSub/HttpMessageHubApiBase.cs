using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// Base of the HTTP message hub APIs ("LP", "SSE"): the sessions opened by subscribe requests,
    /// keyed by session id, and the parsing helpers of the requests. A session not accessed for
    /// <see cref="SessionTimeout"/> is unsubscribed (not explicitly: a durable queue stays) and
    /// dropped. An action that no API handles is a <see cref="MissingMethodException"/>.
    /// </summary>
    public abstract class HttpMessageHubApiBase : IHttpMessageHubApi
    {
        private static readonly TimeSpan SessionTimeout = TimeSpan.FromMinutes(5);
        private readonly ITimer _expiryTimer;

        protected HttpMessageHubApiBase(string name, IMessageHubService messageHubService, IScheduler scheduler)
        {
            Name = name;
            Hub = messageHubService;
            Sessions = new ConcurrentDictionary<Guid, IHttpSubscriptionSession>();
            if (scheduler != null)
            {
                _expiryTimer = scheduler.CreateTimer("HttpMessageHub" + name + "SessionExpiry", RemoveExpiredSessions, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
            }
        }

        public string Name { get; private set; }

        protected IMessageHubService Hub { get; private set; }

        protected ConcurrentDictionary<Guid, IHttpSubscriptionSession> Sessions { get; private set; }

        public virtual Task HandleAsync(HttpListenerContext ctx)
        {
            throw new MissingMethodException("Http Message Hub {0} API has no action {1}.".Fmt(Name, ctx.Request.GetSegments()[3]));
        }

        protected IHttpSubscriptionSession GetSessionByGuid(Guid sessionId)
        {
            IHttpSubscriptionSession session;
            if (!Sessions.TryGetValue(sessionId, out session))
            {
                throw new HttpSubscriptionSessionNotFoundException("No subscription session {0}.".Fmt(sessionId));
            }

            return session;
        }

        protected void RemoveAndDisposeSessionByGuid(Guid sessionId)
        {
            IHttpSubscriptionSession session;
            if (Sessions.TryRemove(sessionId, out session))
            {
                session.Dispose();
            }
        }

        protected static JObject ParseJson(string text)
        {
            try
            {
                return JObject.Parse(text);
            }
            catch (JsonReaderException ex)
            {
                throw new InvalidDataException("The request body is not a json object.", ex);
            }
        }

        public static Guid ParseGuid(string text)
        {
            Guid guid;
            if (!Guid.TryParse(text, out guid))
            {
                throw new InvalidDataException("\"{0}\" is not a session id.".Fmt(text));
            }

            return guid;
        }

        public static int? StringToNullableInt(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : (int?)null;
        }

        private void RemoveExpiredSessions()
        {
            var limit = DateTime.UtcNow - SessionTimeout;
            foreach (var session in Sessions.Values.Where(s => s.LastAccess.ToUniversalTime() < limit).ToArray())
            {
                Utils.IgnoreErrors(() => Hub.Unsubscribe(session.SubscriberId, session.Topic, false));
                RemoveAndDisposeSessionByGuid(session.SessionId);
            }
        }

        public virtual void Dispose()
        {
            if (_expiryTimer != null)
            {
                _expiryTimer.Dispose();
            }

            foreach (var sessionId in Sessions.Keys.ToArray())
            {
                RemoveAndDisposeSessionByGuid(sessionId);
            }
        }
    }

    /// <summary>A listen or unsubscribe request names a session that does not exist (any more).</summary>
    public class HttpSubscriptionSessionNotFoundException : Exception
    {
        public HttpSubscriptionSessionNotFoundException(string message) : base(message)
        {
        }
    }
}
