/*
 * Receives e-commerce event, exception and screen-view messages from the message hub, turns each
 * into a post body and a target URL, and stores that pair in persistence under a "RavenMessage/"
 * key, so the store acts as a queue. In server mode a timer drains that queue: each stored entry
 * is posted, deleted once the post returns HTTP OK, kept for a later tick otherwise, and deleted
 * unposted once it is over 24 hours old. The Publish methods only put messages on the hub, and the
 * subscriptions made in OnStart do the processing. ProcessMessage needs the two services that
 * OnStart creates, and these are created only when the config is valid and server mode is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Enums;
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Helpers;
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Message;
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Services;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics
{
    /// <summary>
    /// Represents the Ecommerce Adobe Analytics Plugin.
    /// </summary>
    [Export(typeof(IECommerceAdobeAnalytics))]
    public class ECommerceAdobeAnalytics : AbstractECommerceAdobeAnalytics
    {
        /// <summary>
        /// Gets or sets the plugin configuration.
        /// </summary>
        /// <value>The plugin configuration.</value>
        public Config Config { get; set; } = new Config();

        /// <summary>
        /// Gets or sets the Logger.
        /// </summary>
        /// <value>The Logger.</value>
        [Import]
        public ILogger Logger;

        /// <summary>
        /// Gets or sets the message hub that receive the message from other plugin
        /// </summary>
        [Import]
        public IMessageHub MessageHub;

        /// <summary>
        /// Gets or sets the persistence.
        /// </summary>
        /// <value>The persistence.</value>
        [Import]
        public IPersistence Persistence { get; set; }

        /// <summary>
        /// Gets the log table.
        /// </summary>
        /// <value>The log table.</value>
        public override IEnumerable<LogDescriptor> LogTable => Logs.GetTable();

        /// <summary>
        /// Gets or sets the AdobeAnalytics
        /// </summary>
        [Import]
        public IAdobeAnalyticsPost AnalyticsPost;

        /// <summary>
        /// Drives the post passes; it is created only in server mode, so OnStop disposes it through
        /// a null check.
        /// </summary>
        System.Threading.Timer _PostMessagesTimer;

        /// <summary>
        /// Guard flag for the timer callback: 0 while no post pass runs, 1 while one does; it is
        /// changed only through Interlocked.
        /// </summary>
        int _PostMessagesRunning;

        /// <summary>
        /// Shared by the message service and by every translator built here, so all of them use the
        /// same custom-metrics data.
        /// </summary>
        CustomMetricsService CustomMetricsService;

        /// <summary>
        /// Holds the per-client screen data that ProcessMessage merges into each message, so it
        /// keeps state across messages.
        /// </summary>
        ECommerceMessageService ECommerceMessageService;

        /// <summary>
        /// Called when plugin is started.
        /// </summary>
        public override void OnStart()
        {
            // With an invalid config no services, subscriptions or timer are created, and the
            // plugin does nothing further.
            if (!Config.IsValid(Logger))
            {
                return;
            }

            if (Config.IsServerMode.Value)
            {
                // The metrics service must exist before the message service and the translator,
                // because both are built from it.
                CustomMetricsService = new CustomMetricsService(Config);
                ECommerceMessageService = new ECommerceMessageService(CustomMetricsService);
                SubscribeForAnalyticsMessages();

                // The first post runs at once, then every 60000 ms (one minute); ticks run on
                // thread-pool threads, and a tick that fires while a post pass is still running is skipped.
                _PostMessagesTimer = new System.Threading.Timer(PostMessages, null, 0, 60000);

                Logger.WriteDebug("ECommerceAdobeAnalytics initialized in Server Mode.");
            }
            else
            {
                Logger.WriteDebug("ECommerceAdobeAnalytics initialized in Client Mode.");
            }
        }

        /// <summary>
        /// Disposing the timer stops later ticks; entries already stored stay in persistence.
        /// </summary>
        public override void OnStop()
        {
            _PostMessagesTimer?.Dispose();
        }

        public override void PublishECommerceEventMessage(ECommerceEventMessage message)
        {
            // Each Publish method only puts the message on the hub; the durable subscriptions in
            // SubscribeForAnalyticsMessages route it to ProcessMessage.
            MessageHub.PublishAsync(message);
        }

        public override void PublishECommerceExceptionMessage(ECommerceExceptionMessage message)
        {
            MessageHub.PublishAsync(message);
        }

        public override void PublishECommerceScreenViewMessage(ECommerceScreenViewMessage message)
        {
            MessageHub.PublishAsync(message);
        }

        /// <summary>
        /// Process the ECommerce Message and generate the Analytics URl save in Database Once for each client process message one time for all
        /// </summary>
        public void ProcessMessage<T>(T message, AdobeAnalyticsTranslator messageTranslator = null)
            where T : ECommerceMessage
        {
            try
            {
                Logger.WriteDebug($"Adobe Message received {message.HitType} {message.ApplicationId} {message.ClientId} {message.Timestamp} {message.ScreenName}");

                // A message with a blank Topic is logged and dropped before any stored state
                // changes.
                if (!ECommerceMessageService.ValidateMessage(message))
                {
                    Logger.WriteDebug("Adobe Message Invalid");
                    return;
                }

                // Callers that pass no translator get a fresh one built from the shared metrics
                // service.
                messageTranslator = messageTranslator ?? new AdobeAnalyticsTranslator(CustomMetricsService);
                // The service fills blank screen fields from this client's earlier messages and
                // returns the same instance, so the cast back to T holds.
                message = (T)ECommerceMessageService.UpdatePersistedMessageData(message);
                string url = AdobeAnalyticsUrlService.GetUrl(message, Config);
                using (var session = Persistence.OpenSession())
                {
                    // The translated text becomes the post body (Message), and the URL from
                    // AdobeAnalyticsUrlService becomes the post target (Url).
                    var postUrl = messageTranslator.Translate(message, Config.StoreId.Value, Config.CountryId.Value);

                    var ravenMessage = new RavenMessage()
                    {
                        Message = postUrl,
                        Url = url,
                        DateTime = DateTime.Now
                    };

                    // Every record gets a unique id with the "RavenMessage/" prefix, which is the
                    // prefix the readers and PostMessages load by.
                    var ravenMessageId = $"RavenMessage/{Guid.NewGuid()}";

                    session.Store(ravenMessage, ravenMessageId);
                    session.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Any failure, from translation or from storing, is logged and swallowed, so the
                // hub handler never sees an exception and the message is not queued.
                Logger.Write(LogLevel.Error, $"Adobe Analytics error: {ex.Message}");
            }
        }

        /// <summary>
        /// Subscribe for Analytics Messages
        /// </summary>
        private void SubscribeForAnalyticsMessages()
        {
            try
            {
                // One translator is shared by all three subscriptions.
                AdobeAnalyticsTranslator messageTranslator = new AdobeAnalyticsTranslator(CustomMetricsService);

                // Each message type has its own named durable subscription, and each handler sends
                // the message to ProcessMessage.
                MessageHub.SubscribeDurable<ECommerceEventMessage>("QUAVIREXAnalyticsEvent_Event", null,
                    (message) =>
                    {
                        ProcessMessage(message, messageTranslator);
                    });

                MessageHub.SubscribeDurable<ECommerceExceptionMessage>("QUAVIREXAnalyticsEvent_Exception", null,
                    (message) =>
                    {
                        ProcessMessage(message, messageTranslator);
                    });

                MessageHub.SubscribeDurable<ECommerceScreenViewMessage>("QUAVIREXAnalyticsEvent_ScreenView", null,
                (message) =>
                {
                    ProcessMessage(message, messageTranslator);
                });
            }
            catch (Exception ex)
            {
                Logger.Write(LogLevel.Error, $"Adobe Analytics error: {ex.Message}");
            }
        }

        /// <summary>
        /// Returns the stored post bodies in the order the store loads them, including any
        /// duplicates.
        /// </summary>
        public List<string> GetPostMessages()
        {
            var messages = new List<string>();
            using (var session = Persistence.OpenSession())
            {
                session.LoadStartingWith<RavenMessage>("RavenMessage/")
                    .Each(ev =>
                    {
                        messages.Add(ev.Message);
                    });
            }

            return messages;
        }

        public List<string> GetPostUrlMessages()
        {
            var postUrl = new List<string>();
            using (var session = Persistence.OpenSession())
            {
                session.LoadStartingWith<RavenMessage>("RavenMessage/")
                    .Each(ev =>
                    {
                        postUrl.Add(ev.Url);
                    });
            }

            // Duplicate URLs are removed, so several queued messages for one endpoint yield a
            // single entry.
            return postUrl.DistinctBy(ar => ar).ToList();
        }

        void PostMessages(object obj)
        {
            // CompareExchange sets the flag to 1 only if it was 0 and returns the old value; a
            // non-zero result means another pass still holds it, so this tick returns.
            if (System.Threading.Interlocked.CompareExchange(ref _PostMessagesRunning, 1, 0) != 0)
            {
                return;
            }

            try
            {
                PostMessages();
            }
            finally
            {
                // The flag is reset in finally, so an exception thrown by the pass does not block
                // every later tick.
                System.Threading.Interlocked.Exchange(ref _PostMessagesRunning, 0);
            }
        }

        bool RavenMessageIsExpired24HoursElapses(RavenMessage ravenMessage)
        {
            // An entry stored at 10:00 on one day counts as expired after 10:00 on the next day.
            return ravenMessage.DateTime.AddHours(24) < DateTime.Now;
        }

        /// <summary>
        /// Method to give an specific DateTime for testing only
        /// </summary>
        public void UpdateRavenMessageDateTime(DateTime datetime)
        {
            using (var session = Persistence.OpenSession())
            {
                session.LoadStartingWith<RavenMessage>("RavenMessage/")
                    .Each(ev =>
                    {
                        ev.DateTime = datetime;
                    });

                session.SaveChanges();
            }
        }

        /// <summary>
        /// Post Analytics Message and Delete it from the DB
        /// </summary>
        void PostMessages()
        {
            using (var session = Persistence.OpenSession())
            {
                session.LoadStartingWith<RavenMessage>("RavenMessage/")
                    .Each(ev =>
                    {
                        try
                        {
                            // Expired entries are deleted without being posted.
                            if (RavenMessageIsExpired24HoursElapses(ev))
                            {
                                Logger.Write(LogLevel.Error, "Adobe Analytics Message Expired Deleted:" + ev.Url + ev.Message);
                                // Deletes are only registered on the session; the single
                                // SaveChanges after the loop commits them.
                                session.Delete(ev);
                                return;
                            }

                            AdobeAnalyticsPostResult result = AnalyticsPost.PostAnalyticsEvent(ev.Url, ev.Message);

                            if (result.HttpStatusCode == HttpStatusCode.OK)
                            {
                                Logger.WriteDebug("Adobe Analytics Message Posted:" + ev.Url + ev.Message);
                                // Only an HTTP OK response removes an entry; any other status
                                // keeps it, so it is posted again on the next tick until it
                                // expires.
                                session.Delete(ev);
                            }
                            else
                            {
                                Logger.Write(Logs.ECommerceAdobeAnalyticsMessageError, ev.Url + ev.Message, result.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            // The try/catch for each entry lets one failing post be logged without
                            // stopping the rest of the pass.
                            Logger.Write(Logs.ECommerceAdobeAnalyticsMessageErrorWithException, ev.Url + ev.Message + "|Error:" + ex.Message);
                        }
                    });

                // Commits all deletes from this pass at once; entries that were not deleted remain
                // for the next tick.
                session.SaveChanges();
            }
        }
    }
}
