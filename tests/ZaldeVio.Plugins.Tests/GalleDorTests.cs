using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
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

        [Fact]
        public void The_shipped_grill_places_an_order_on_SmartRoutings_platens_and_takes_only_a_protein_the_platen_is_assigned()
        {
            // As README's start: the sample data (PosData/SharpConfig/store.sharp.config, applied by Configurator, and product-db.xml).
            var kernel = new PluginKernel("GalleDor", "SmartRouting", "ProductsDb");
            kernel.Installed.Add("Configurator");
            var sharpConfig = Directory.CreateDirectory(Path.Combine(kernel.DataFolder, "SharpConfig")).FullName;
            File.Copy(Path.Combine(PluginKernel.Checkout, "018_ZaldeVioApp", "PosData", "SharpConfig", "store.sharp.config"), Path.Combine(sharpConfig, "store.sharp.config"));
            using (var k = kernel.Start())
            {
                var ui = new BlockingCollection<JObject>();
                k.Hub.Subscribe<string>("GalleDorUiMessages", m => ui.Add(JObject.Parse(m)));
                JObject GrillPanel(string route, string body, Func<JObject, bool> expected)
                {
                    JObject last = null;
                    for (var end = DateTime.Now.AddSeconds(30); DateTime.Now < end;)
                    {
                        Assert.Equal(HttpStatusCode.OK, k.Send("POST", "GalleDor/Node1/api/" + route, body).Key);
                        route = "RefreshGrillPanel"; body = null;
                        while (ui.TryTake(out var message, 1000))
                            if ((string)message["SubTopic"] == "GrillPanel" && expected(last = message)) return message;
                    }
                    throw new Exception("the grill panel shows: " + last + "\n" + k.Log);
                }
                IEnumerable<JToken> Proteins(JObject panel, int platen) =>
                    panel["Platens"].Single(p => (int)p["Key"] == platen)["Cells"].Select(c => c["Protein"]).Where(p => p.HasValues);

                // SmartRouting's two platens of side node1, not GalleDor's one default platen.
                GrillPanel("RefreshGrillPanel", null, p => p["Platens"].Select(x => (int)x["Key"]).SequenceEqual(new[] { 1, 2 }));

                // An order of two beef patties (400) for this side, as SmartRouting sends it: both are placed on the beef platen.
                k.Hub.PublishAsync(new NewOrderSummaryMessage
                {
                    Orderkey = "POS0001:7", MonitorSide = "node1", ProductionOrderStart = DateTime.Now,
                    ProteinList = new[] { "POS0001:7_1", "POS0001:7_2" }.Select(key => new ProteinInfo { ScheduledOrderKey = key, Code = 400, MonitorSide = "node1", ProteinType = "BEEF", BaseCookTime = 90 }).ToList()
                }).Wait();
                GrillPanel("RefreshGrillPanel", null, p => Proteins(p, 1).Count(x => (string)x["Status"] == "Placed") == 2);
                var beef = Proteins(GrillPanel("StartProtein", "{\"ProteinKey\":\"POS0001:7_1\",\"PlatenKey\":1}", p => Proteins(p, 1).Any(x => (string)x["Status"] == "Started")), 1).First(x => (string)x["Key"] == "POS0001:7_1");
                Assert.True((string)beef["Status"] == "Started" && (int)beef["CookingTime"] == 90, beef.ToString());

                // A product database change reloads the proteins; the chicken below is placed after it all the same.
                while (ui.TryTake(out _)) { }
                k.Hub.PublishAsync(new ZaldeVio.Contracts.PosContracts.Messages.ProductDbModifiedMessage(2)).Wait();
                JObject info = null;
                for (var end = DateTime.Now.AddSeconds(10); DateTime.Now < end && (string)info?["SubTopic"] != "Info";) ui.TryTake(out info, 1000);

                // A chicken fillet (410) goes on the chicken platen with its cook time from ProductsDb, and is refused on the beef platen.
                var chicken = Proteins(GrillPanel("AddManualProteinToPlaten", "{\"ProteinCode\":410,\"PlatenKey\":2}", p => Proteins(p, 2).Count() == 1), 2).Single();
                Assert.Equal(120, (int)chicken["CookingTime"]);
                GrillPanel("AddManualProteinToPlaten", "{\"ProteinCode\":410,\"PlatenKey\":1}", p => true);
                k.AssertLogged("The manual protein '410' cannot be placed on the selected platen 1");
                Assert.Equal(2, Proteins(GrillPanel("RefreshGrillPanel", null, p => true), 1).Count());
            }
        }
    }
}
