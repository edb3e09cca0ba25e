/*
 * Serves long-polling HTTP requests for a message hub. Requests whose fourth path segment is
 * "listen" are handled here, and all other requests go to the base subscribe/unsubscribe handling.
 * A listen request names a session by the GUID in its last path segment, can resume after a
 * Last-Event-ID header, and waits up to a timeout. Holding the session lock, the code takes up to
 * 50 events, writes them as a compact JSON array, and consumes them only if the write reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
	[Export(typeof(IHttpMessageHubApi))]
	public class HttpLongPollingApi : HttpMessageHubSubscribeUnsubscribeApiBase
	{
		#region Properties

		/// <summary>
		/// Upper bound on events returned by one poll; any further events wait for the next
		/// request.
		/// </summary>
		private const int MaxEventsPerRequest = 50;

		public TimeSpan DefaultConnectionTimeout { get; set; }
		#endregion

		#region Constructor

		[ImportingConstructor]
		public HttpLongPollingApi(IMessageHubService messageHubService, IScheduler scheduler)
			: base("LP", messageHubService, scheduler)
		{
			this.DefaultConnectionTimeout = TimeSpan.FromMinutes(1);
		}
		#endregion

		#region Public methods

		public override async Task HandleAsync(HttpListenerContext ctx)
		{
			if (string.Equals(ctx.Request.GetSegments()[3], "listen", StringComparison.InvariantCultureIgnoreCase))
			{
				await this.HandleListenRequestAsync(ctx);
			}
			else
			{
				await base.HandleAsync(ctx);
			}
		}
		#endregion

		#region Private methods

		private async Task HandleListenRequestAsync(HttpListenerContext ctx)
		{
			var sessionId = HttpMessageHubApiBase.ParseGuid(ctx.Request.GetSegments().Last());

			var lastEventId = HttpMessageHubApiBase.StringToNullableInt(ctx.Request.Headers.Get("Last-Event-ID"));

			var timeOutText = HttpMessageHubApiBase.StringToNullableInt(ctx.Request.QueryString["timeout"]);
			// The query value is in milliseconds, so "?timeout=30000" waits 30 seconds; without it
			// the wait is the one-minute default set in the constructor.
			var connectionTimeout = !timeOutText.HasValue ? this.DefaultConnectionTimeout : TimeSpan.FromMilliseconds(timeOutText.Value);
			await this.InternalListenAsync(sessionId, lastEventId, connectionTimeout, ctx.Response);
		}

		private async Task InternalListenAsync(Guid sessionId, int? lastEventId, TimeSpan connectionTimeout, HttpListenerResponse response)
		{
			var requestContext = GetSessionByGuid(sessionId);
			await requestContext.LockSessionAsync();
			try
			{
				var events = (await requestContext.TakeEventsAsync(connectionTimeout, MaxEventsPerRequest, lastEventId)).ToArray();
				var result = SerializeEventsToJsonArray(events);
				var succeeded = await response.WriteAsync(result, "application/json", true, true);
				// When the write fails the events are not consumed, so a later poll can take them
				// again.
				if (succeeded) await requestContext.ConsumeEventsAsync(events);
			}
			finally
			{
				// Runs in finally so the session is unlocked even if taking, writing or consuming
				// throws.
				requestContext.UnlockSession();
			}
		}
		#endregion
		#region Private static methods

		private static string SerializeEventsToJsonArray(IEnumerable<HttpEvent> events)
		{
			var result = new JArray();
			events.ForEach(a => result.Add(a.ToJObject()));
			return result.ToString(Formatting.None);
		}
		#endregion
	}
}
