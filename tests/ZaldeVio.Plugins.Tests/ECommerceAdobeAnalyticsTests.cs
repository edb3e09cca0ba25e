using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;

namespace ZaldeVio.Plugins.Tests
{
    // 145 ECommerceAdobeAnalytics: hits published on its QUAVIREXAnalyticsEvent_* topics are kept in persistence and
    // posted as form data to urlAdobe's report suite address (here a receiver on loopback) at start and then every minute.
    public class ECommerceAdobeAnalyticsTests
    {
        private static PluginKernel Kernel(Receiver adobe) => new PluginKernel("ECommerceAdobeAnalytics")
            .Configure("ECommerceAdobeAnalytics", "isEnabled", "true")
            .Configure("ECommerceAdobeAnalytics", "urlAdobe", adobe.Url)
            .Configure("ECommerceAdobeAnalytics", "reportSuiteId", "rs1")
            .Configure("ECommerceAdobeAnalytics", "currencyCode", "EUR")
            .Configure("ECommerceAdobeAnalytics", "CountryId", "FR")
            .Configure("ECommerceAdobeAnalytics", "StoreId", "42")
            .Configure("ECommerceAdobeAnalytics", "customMetricsEvents", "checkout=event5")
            .Configure("ECommerceAdobeAnalytics", "customMetricsFields", "Basket=v3+event7").Start();

        private static ECommerceScreenViewMessage Hit() => new ECommerceScreenViewMessage
        {
            ClientId = "c-1", ScreenName = "menu", Timestamp = "2026-01-02T10:00:00.000",
            CustomMetric = new List<CustomMetric> { new CustomMetric("OrderTotals", "x,12.50"), new CustomMetric("Unmapped", "1") },
            CustomMetricEvents = new List<CustomMetric> { new CustomMetric("event", "checkout") },
            CustomMetricFields = new List<CustomMetric> { new CustomMetric("Basket", "2") }
        };

        [Fact]
        public void A_hit_adobe_cannot_take_is_kept_and_posted_as_form_data_at_the_following_round()
        {
            using (var adobe = new Receiver(listening: false))
            using (var kernel = Kernel(adobe))
            {
                kernel.Hub.PublishAsync(Hit()).Wait();
                kernel.AssertLogged("not posted: InternalServerError", 70);

                adobe.Listen();
                for (var i = 0; i < 700 && adobe.Posts.Count == 0; i++) Thread.Sleep(100);
                Thread.Sleep(1000);
                Assert.Equal(new[] { "/b/ss/rs1/0 vid=c-1&ts=2026-01-02T10%3A00%3A00.000&pageName=menu&storeId=42&countryId=FR&v3=2&events=purchase%2Cevent68%3D12.50%2Cevent5%2Cevent7%3D2" },
                    adobe.Posts);
            }
        }

        // Stands for Adobe's data collection server: records each form post (path and body) and answers OK.
        private sealed class Receiver : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly string Url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/";
            public readonly List<string> Posts = new List<string>();

            public Receiver(bool listening = true)
            {
                _listener.Prefixes.Add(Url);
                if (listening) Listen();
            }

            public void Listen()
            {
                _listener.Start();
                _listener.BeginGetContext(Answer, null);
            }

            private void Answer(IAsyncResult result)
            {
                if (!_listener.IsListening) return;
                var context = _listener.EndGetContext(result);
                _listener.BeginGetContext(Answer, null);
                lock (Posts) Posts.Add(context.Request.Url.AbsolutePath + " " + new System.IO.StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.Close();
            }

            public void Dispose() => _listener.Close();
        }
    }
}
