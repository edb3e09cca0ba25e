using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages;

namespace ZaldeVio.Plugins.Tests
{
    // 146 ECommerceGoogleAnalytics: hits published on its QUAVIREXAnalyticsEvent_* topics are kept in persistence and
    // posted as form data to urlGoogle (here a receiver on loopback) at start and then every minute.
    public class ECommerceGoogleAnalyticsTests
    {
        [Fact]
        public void A_hit_published_on_the_hub_is_posted_to_google_at_the_next_round_with_mapped_custom_metrics()
        {
            using (var google = new Receiver())
            using (var kernel = new PluginKernel("ECommerceGoogleAnalytics")
                .Configure("ECommerceGoogleAnalytics", "urlGoogle", google.Url)
                .Configure("ECommerceGoogleAnalytics", "idGoogle", "UA-1-1")
                .Configure("ECommerceGoogleAnalytics", "customMetrics", "price=3").Start())
            {
                // Its durable subscription is made when it starts, which may end after the kernel's start.
                kernel.WaitForLog("Plugin ZaldeVio.Plugin.ECommerceGoogleAnalytics.dll started!");
                kernel.Hub.PublishAsync(new ECommerceEventMessage { ClientId = "c-1", EventCategory = "kiosk", EventAction = "order",
                    CustomMetric = new List<CustomMetric> { new CustomMetric { Index = "price", Value = "2.5" },
                                                            new CustomMetric { Index = "size", Value = "L" } } }).Wait();

                for (var i = 0; i < 1000 && google.Posts.Count == 0; i++) Thread.Sleep(100);
                var hit = google.Posts.First();
                Assert.StartsWith("v=1&tid=UA-1-1&qt=", hit);
                Assert.EndsWith("&cid=c-1&t=event&cd=kiosk&ec=kiosk&ea=order&exf=false&cm3=2.5", hit);
            }
        }

        // Stands for Google's collect endpoint: records each form post and answers OK.
        private sealed class Receiver : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly string Url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/collect/";
            public readonly List<string> Posts = new List<string>();

            public Receiver()
            {
                _listener.Prefixes.Add(Url);
                _listener.Start();
                _listener.BeginGetContext(Answer, null);
            }

            private void Answer(IAsyncResult result)
            {
                if (!_listener.IsListening) return;
                var context = _listener.EndGetContext(result);
                _listener.BeginGetContext(Answer, null);
                lock (Posts) Posts.Add(new System.IO.StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.Close();
            }

            public void Dispose() => _listener.Close();
        }
    }
}
