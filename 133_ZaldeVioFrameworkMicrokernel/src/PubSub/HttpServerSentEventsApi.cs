/*
 * Serves the server-sent events endpoint of the HTTP message hub. Requests whose fourth path
 * segment is "listen" open a long-lived event stream, and all other requests go to the base
 * subscribe/unsubscribe handling. A listen request writes a start event and then loops. Each round
 * locks the session, takes pending events, writes them and reports the written ones back to the
 * session as consumed. The loop ends when a write fails or a stop event is sent.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    [Export(typeof(IHttpMessageHubApi))]
    public class HttpServerSentEventsApi : HttpMessageHubSubscribeUnsubscribeApiBase
    {
        private const string ServerSentEventsMimeType = "text/event-stream; charset=utf-8";

        /// <summary>
        /// Specify the time span after which the api send an
        /// idle event to the client.
        /// </summary>
        public TimeSpan SendIdleEventTimeSpan { get; set; }

        [ImportingConstructor]
        public HttpServerSentEventsApi(IMessageHubService messageHubService, IScheduler scheduler)
            : base("SSE", messageHubService, scheduler)
        {
            // One minute is the default idle interval, and it is also how long TakeEventsAsync
            // waits each round.
            SendIdleEventTimeSpan = TimeSpan.FromMinutes(1);
        }

        public override async Task HandleAsync(System.Net.HttpListenerContext ctx)
        {
            if (String.Equals(ctx.Request.GetSegments()[3], "listen", StringComparison.InvariantCultureIgnoreCase))
                await HandleListenRequestAsync(ctx);
            else
                await base.HandleAsync(ctx);
        }

        private async Task HandleListenRequestAsync(System.Net.HttpListenerContext ctx)
        {
            var sessionId = ParseGuid(ctx.Request.GetSegments().Last());
            // A reconnecting client sends Last-Event-ID to resume. A missing or non-numeric value
            // becomes null.
            int? lastEventId = StringToNullableInt(ctx.Request.Headers.Get("Last-Event-ID"));
            await InternalListenAsync(sessionId, lastEventId, ctx.Response);
        }

        private async Task InternalListenAsync(Guid sessionId, int? lastEventId, System.Net.HttpListenerResponse response)
        {
            var session = GetSessionByGuid(sessionId);
            response.ContentType = ServerSentEventsMimeType;
            await response.WriteAsync(HttpEvent.StartListening.ToServerSentEventString(), null, false, false);

            while (true)
            {
                await session.LockSessionAsync();
                try
                {
                    // At most 10 events are taken per round. lastEventId is cleared right after,
                    // so only the first round resumes from it.
                    var httpEvents = await session.TakeEventsAsync(SendIdleEventTimeSpan, 10, lastEventId);
                    lastEventId = null;
                    // An empty batch becomes a single Idle event, so the client receives something
                    // at least once per interval.
                    httpEvents = httpEvents.DefaultIfEmpty(HttpEvent.Idle);

                    var httpEventList = new System.Collections.Generic.List<HttpEvent>();
                    var stop = false;
                    foreach (var httpEvent in httpEvents)
                    {
                        var success = await response.WriteAsync(httpEvent.ToServerSentEventString(), null, false, false);
                        // The event that failed to write, or the stop event, is not added to the
                        // list, so only the events written before it are reported as consumed.
                        if (!success || httpEvent == HttpEvent.StopListening)
                        {
                            stop = true;
                            break;
                        }
                        httpEventList.Add(httpEvent);
                    }
                    await session.ConsumeEventsAsync(httpEventList);
                    if (stop) break;
                }
                finally
                {
                    // Unlocking in finally releases the session even if a write or the consume
                    // step throws.
                    session.UnlockSession();
                }
            }
        }
    }
}
