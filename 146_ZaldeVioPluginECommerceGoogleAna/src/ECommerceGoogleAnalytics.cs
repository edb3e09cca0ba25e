/*
 * Forwards e-commerce analytics messages through the message hub and, in server mode, relays them
 * to the configured analytics url. In server mode OnStart parses the custom metric and dimension
 * mappings and hands them to one shared translator. It then opens durable subscriptions whose
 * handlers translate each message into an encoded query string and store it as a RavenMessage. A
 * timer drains the store: each stored string is posted and deleted only after an OK response, so
 * failed posts stay for the next round. In client mode the publish methods still send to the hub,
 * but nothing is stored or posted by this instance.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.ECommerceGoogleAnalytics;
using ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using System.Threading;
using System;
using ZaldeVio.Framework.InternalServices;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.ECommerceGoogleAnalytics
{
	[Export(typeof(IECommerceGoogleAnalytics))]
	public class ECommerceGoogleAnalytics : AbstractECommerceGoogleAnalytics
	{
		public readonly Config Config = new Config();
		
		/// <summary>
		/// Kept in a field for the component's lifetime; created only in server mode, so it stays
		/// null in client mode.
		/// </summary>
		private Timer _PostMessagesTimer;
		/// <summary>
		/// Re-entry flag for PostMessages: 0 when idle, 1 while a send round runs; changed only
		/// through Interlocked calls.
		/// </summary>
		private int _PostMessagesRunning;
		/// <summary>
		/// Filled once by ParseCustomMetrics and ParseCustomDimensions and passed by reference to
		/// the translator, so they must be populated before messages arrive.
		/// </summary>
		private Dictionary<string, string> _customMetrics = new Dictionary<string, string>();
		private Dictionary<string, string> _customDimensions = new Dictionary<string, string>();

		[Import]
		public ILogger Logger;

		[Import]
		public IMessageHub MessageHub;
		
		[Import]
		public IPersistence Persistence { get; set; }

		[Import]
		public IGoogleAnalyticsPost AnalyticsPost;

		public override void OnStart()
		{
			// In client mode no subscription or timer is created here, so this instance only
			// publishes.
			if (Config.IsServerMode.Value)
			{
				// Parsing comes before subscribing because the translator built there holds these
				// dictionaries, and the handlers can run as soon as the subscriptions exist.
				ParseCustomMetrics();
				ParseCustomDimensions();
				SubscribeForAnalyticsMessages();
				// Due time 0 sends stored posts at once, then every 60000 ms; a tick that fires
				// while a send round is still running is skipped.
				_PostMessagesTimer = new Timer(PostMessages, null, 0, 60000);
				Logger.WriteDebug("ECommerceGoogleAnalytics initialized in Server Mode.");
			}
			else
			{
				Logger.WriteDebug("ECommerceGoogleAnalytics initialized in Client Mode.");
			}
		}
		
		#region IECommerceGoogleAnalytics implementation
		
		/// <summary>
		/// Each publish method hands the message to the hub asynchronously and returns without
		/// waiting; translation and storage happen in the durable subscription handlers.
		/// </summary>
		public override void PublishECommerceEventMessage(ECommerceEventMessage message)
		{
			MessageHub.PublishAsync(message);
		}
		
		public override void PublishECommerceExceptionMessage(ECommerceExceptionMessage message)
		{
			MessageHub.PublishAsync(message);
		}
		
		public override void PublishECommerceItemMessage(ECommerceItemMessage message)
		{
			MessageHub.PublishAsync(message);
		}
		
		public override void PublishECommerceScreenViewMessage(ECommerceScreenViewMessage message)
		{
			MessageHub.PublishAsync(message);
		}
		
		public override void PublishECommerceTimingMessage(ECommerceTimingMessage message)
		{
			MessageHub.PublishAsync(message);
		}
		
		public override void PublishECommerceTransactionMessage(ECommerceTransactionMessage message)
		{
			MessageHub.PublishAsync(message);
		}
		
		#endregion
		
		#region private methods
		/// <summary>
		/// Splits the setting on '&amp;' then '='; for 'revenue=1&amp;units=2' the map becomes
		/// revenue→1, units→2. Pieces with no '=' or more than one are skipped, and a repeated key
		/// makes Add throw, which ends OnStart before the subscriptions and timer are set up.
		/// </summary>
		private void ParseCustomMetrics()
		{
			if (Config.customMetrics.Value != null)
			{
				string[] metricsKeyValue = Config.customMetrics.Value.Split('&');

				foreach (var MetricString in metricsKeyValue)
				{
					string[] keyValue = MetricString.Split('=');
					if (keyValue.Length == 2)
					{
						_customMetrics.Add(keyValue.First(), keyValue.Last());
					}
				}
			}
		}
		
		/// <summary>
		/// Same format and rules as ParseCustomMetrics, written as a LINQ pipeline whose split and
		/// filter are evaluated lazily during the foreach.
		/// </summary>
		private void ParseCustomDimensions()
		{
			if (Config.customDimensions.Value != null)
			{
				IEnumerable<string[]> DimensionKeyValues = Config.customDimensions.Value
					.Split('&')
					.Select((p) => p.Split('='))
					.Where((string[] keyValue) => keyValue.Length == 2);

				foreach (string[] keyValue in DimensionKeyValues)
				{
					_customDimensions.Add(keyValue.First(), keyValue.Last());
				}
			}
		}

		/// <summary>
		/// One translator serves all six handlers; Translate reads but never changes its maps and
		/// tracking id.
		/// </summary>
		private void SubscribeForAnalyticsMessages()
		{
			var messageTranslator = new GoogleAnalyticsTranslator
			{
				CustomMetrics = _customMetrics,
				CustomDimensions = _customDimensions,
				IdGoogle = Config.idGoogle.Value
			};

			// Each message type gets its own durable subscription name. Translation happens here,
			// at receive time, so qt measures time from the message timestamp to storage, not to
			// the later post. Each delivery opens its own session and saves one document.
			this.MessageHub.SubscribeDurable<ECommerceEventMessage>("QUAVIREXAnalyticsEvent_Event", null, (message) =>
			                                                        {
			                                                        	using (var session = Persistence.OpenSession())
			                                                        	{
			                                                        		session.Store(new RavenMessage()
			                                                        		              {
			                                                        		              	Message = messageTranslator.Translate(message)
			                                                        		              });

			                                                        		session.SaveChanges();
			                                                        	}
			                                                        });

			this.MessageHub.SubscribeDurable<ECommerceExceptionMessage>("QUAVIREXAnalyticsEvent_Exception", null, (message) =>
			                                                            {
			                                                            	using (var session = Persistence.OpenSession())
			                                                            	{
			                                                            		session.Store(new RavenMessage()
			                                                            		              {
			                                                            		              	Message = messageTranslator.Translate(message)
			                                                            		              });

			                                                            		session.SaveChanges();
			                                                            	}
			                                                            });

			this.MessageHub.SubscribeDurable<ECommerceItemMessage>("QUAVIREXAnalyticsEvent_Item", null, (message) =>
			                                                       {
			                                                       	using (var session = Persistence.OpenSession())
			                                                       	{
			                                                       		session.Store(new RavenMessage()
			                                                       		              {
			                                                       		              	Message = messageTranslator.Translate(message)
			                                                       		              });

			                                                       		session.SaveChanges();
			                                                       	}
			                                                       });

			this.MessageHub.SubscribeDurable<ECommerceScreenViewMessage>("QUAVIREXAnalyticsEvent_ScreenView", null, (message) =>
			                                                             {
			                                                             	using (var session = Persistence.OpenSession())
			                                                             	{
			                                                             		session.Store(new RavenMessage()
			                                                             		              {
			                                                             		              	Message = messageTranslator.Translate(message)
			                                                             		              });

			                                                             		session.SaveChanges();
			                                                             	}
			                                                             });

			this.MessageHub.SubscribeDurable<ECommerceTimingMessage>("QUAVIREXAnalyticsEvent_Timing", null, (message) =>
			                                                         {
			                                                         	using (var session = Persistence.OpenSession())
			                                                         	{
			                                                         		session.Store(new RavenMessage()
			                                                         		              {
			                                                         		              	Message = messageTranslator.Translate(message)
			                                                         		              });

			                                                         		session.SaveChanges();
			                                                         	}
			                                                         });

			this.MessageHub.SubscribeDurable<ECommerceTransactionMessage>("QUAVIREXAnalyticsEvent_Transaction", null, (message) =>
			                                                              {
			                                                              	using (var session = Persistence.OpenSession())
			                                                              	{
			                                                              		session.Store(new RavenMessage()
			                                                              		              {
			                                                              		              	Message = messageTranslator.Translate(message)
			                                                              		              });

			                                                              		session.SaveChanges();
			                                                              	}
			                                                              });
		}
		
		/// <summary>
		/// Timer callback. CompareExchange sets the flag from 0 to 1 only when no round is running;
		/// the finally block resets it even when PostStoredMessages throws, so one failure does not
		/// block later ticks.
		/// </summary>
		private void PostMessages(Object obj)
		{
			if (Interlocked.CompareExchange(ref _PostMessagesRunning, 1, 0) != 0)
				return;

			try
			{
				PostStoredMessages();
			}
			finally
			{
				Interlocked.Exchange(ref _PostMessagesRunning, 0);
			}
		}

		/// <summary>
		/// Posts every stored query string returned by the query to urlGoogle within one session.
		/// Only documents answered with OK are marked for deletion; the rest stay stored and are
		/// retried on the next tick.
		/// </summary>
		private void PostStoredMessages()
		{
			using (var session = Persistence.OpenSession())
			{
				session.Query<RavenMessage>()
					.Each((ev) =>
					      {
					      	if (AnalyticsPost.PostAnalyticsEvent(Config.urlGoogle.Value, ev.Message) == System.Net.HttpStatusCode.OK)
					      	{
					      		session.Delete(ev);
					      	}
					      });

				// Deletions are committed together here; if a post throws before this line, the
				// session is disposed unsaved, and messages already sent this round remain stored
				// and are posted again.
				session.SaveChanges();
			}
		}
		#endregion
	}
}
