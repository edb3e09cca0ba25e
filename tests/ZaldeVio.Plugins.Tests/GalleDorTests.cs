using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Contracts.TalvoNo.Messages;

namespace ZaldeVio.Plugins.Tests
{
    // 143 GalleDor, the grill platen/protein manager, beside 165 SmartRouting (whose ISmartRouting it imports); with no monitor
    // configured in SmartRouting it runs the one default platen. Its screens are its web routes and the UI messages it publishes.
    public class GalleDorTests
    {
        [Fact]
        public void A_protein_of_a_new_order_is_placed_started_and_served_on_the_platen_the_grill_panel_shows()
        {
            using (var k = PluginKernel.Start("SmartRouting", "ProductsDb", "GalleDor"))
            {
                var ui = new BlockingCollection<JObject>();
                k.Hub.Subscribe<string>("GalleDorUiMessages", m => ui.Add(JObject.Parse(m)));
                // Posts to a route and returns the first grill panel the plugin publishes that shows what is expected.
                JObject GrillPanel(string route, string body, Func<JObject, bool> expected, int seconds = 10)
                {
                    while (ui.TryTake(out _)) { }
                    var answer = k.Send("POST", "GalleDor/Node1/api/" + route, body);
                    Assert.True(answer.Key == HttpStatusCode.OK, route + ": " + answer.Key + " " + answer.Value + "\n" + k.Log);
                    JObject last = null;
                    for (var end = DateTime.Now.AddSeconds(seconds); ui.TryTake(out var message, end - DateTime.Now > TimeSpan.Zero ? end - DateTime.Now : TimeSpan.Zero);)
                        if ((string)message["SubTopic"] == "GrillPanel" && expected(last = message)) return message;
                    throw new Exception("after " + route + " the grill panel shows: " + last + "\n" + k.Log);
                }
                JToken Cell(JObject panel) => panel["Platens"][0]["Cells"][0]["Protein"];

                // With no monitor for this side in SmartRouting, GalleDor runs one default 3x3 platen, empty.
                GrillPanel("RefreshGrillPanel", null, p => p["Platens"].Count() == 1 && (int)p["Platens"][0]["Key"] == 1 &&
                    p["Platens"][0]["Cells"].Count() == 9 && p["Platens"][0]["Cells"].All(c => !c["Protein"].HasValues));

                // A new order summary for this monitor side (its subscription) adds the order with its protein waiting.
                k.Hub.PublishAsync(new NewOrderSummaryMessage
                {
                    Orderkey = "POS0001:1", MonitorSide = "node1", ProductionOrderStart = DateTime.Now,
                    ProteinList = new List<ProteinInfo> { new ProteinInfo { ScheduledOrderKey = "POS0001:1_1", Code = 100, PlatenKey = 1, MonitorSide = "node1", ProteinType = "BEEF", BaseCookTime = 60 } }
                }).Wait();
                JObject panel = null;
                for (var i = 0; i < 20 && panel == null; i++)
                    try { panel = GrillPanel("RefreshGrillPanel", null, p => (int)p["OrdersCount"] == 1, 1); } catch (Exception) when (i < 19) { }
                Assert.Equal("Waiting", (string)panel["FirstOrder"]["Proteins"].Single(p => (string)p["Key"] == "POS0001:1_1")["Status"]);

                // The grill operator selects the protein, starts it in the first cell and serves it.
                GrillPanel("SelectProtein", "{\"OrderKey\":\"POS0001:1\",\"ProteinKey\":\"POS0001:1_1\"}", p => p["SelectedProtein"].HasValues && (string)p["SelectedProtein"]["Key"] == "POS0001:1_1");
                panel = GrillPanel("StartProteinManually", "{\"Cell\":1}", p => Cell(p).HasValues);
                Assert.True((string)Cell(panel)["Key"] == "POS0001:1_1" && (string)Cell(panel)["Status"] != "Waiting", panel.ToString());
                GrillPanel("ServeProtein", "{\"ProteinKey\":\"POS0001:1_1\",\"PlatenKey\":1}", p => !Cell(p).HasValues);

                Assert.Equal(HttpStatusCode.BadRequest, k.Send("POST", "GalleDor/Node1/api/ServeProtein").Key);   // no protein named
            }
        }
    }
}
