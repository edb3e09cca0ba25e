using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Stld;
using ZaldeVio.Framework.InternalServices.DataProvider;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Plugins.Tests
{
    public class StldDbTests
    {
        private static string Log(string day, string pos, params int[] regIds) =>
            new XElement("TLD", new XAttribute("storeId", 12), new XAttribute("businessDate", day),
                new XElement("Node", new XAttribute("id", pos),
                    regIds.Select(id => new XElement("Event", new XAttribute("RegId", id), new XAttribute("Type", id % 2 == 0 ? "Ev_Custom" : "TRX_Sale"),
                        new XAttribute("Time", day + "120000"))))).ToString();

        private static StldQueryInfo Day(string pos = null, string type = null) =>
            new StldQueryInfo { BusinessDate = new DateTime(2024, 1, 31), PosId = pos, EventType = type, ResultSize = 10 };

        private static string[] RegIds(string tld) =>
            XElement.Parse(tld).Descendants("Event").Select(e => (string)e.Attribute("RegId")).ToArray();

        [Fact]
        public void A_stored_log_is_announced_per_event_and_queried_back_as_TLD()
        {
            using (var kernel = PluginKernel.Start("StldDb"))
            {
                var events = new BlockingCollection<StldNewEventMessage>();
                kernel.Hub.Subscribe<StldNewEventMessage>(StldNewEventMessage.DefaultTopic, events.Add);
                var stldDb = kernel.Channel<IStldDb>();

                stldDb.Store(Log("20240131", "POS0001", 1, 2));

                Assert.True(events.TryTake(out var first, 10000));
                Assert.True(events.TryTake(out var second, 10000));
                Assert.Equal(new[] { "TRX_Sale", "Ev_Custom" }, new[] { first, second }.OrderBy(m => m.Sequence).Select(m => m.EventType));
                Assert.Equal(new DateTime(2024, 1, 31), first.BusinessDate);
                var tld = XElement.Parse(stldDb.Query(Day()));
                Assert.Equal("12", (string)tld.Attribute("storeId"));
                Assert.Equal("20240131", (string)tld.Attribute("businessDate"));
                Assert.Equal("true", (string)tld.Attribute("end"));
                Assert.Equal(new[] { "1", "2" }, RegIds(tld.ToString()));
            }
        }

        [Fact]
        public void A_resent_log_adds_only_new_events_and_queries_filter_by_pos_type_and_day()
        {
            using (var kernel = PluginKernel.Start("StldDb"))
            {
                var stldDb = kernel.Channel<IStldDb>();
                stldDb.Store(Log("20240131", "POS0001", 1, 2));
                stldDb.Store(Log("20240131", "POS0001", 1, 2, 3));
                stldDb.Store(Log("20240131", "POS0002", 1));
                stldDb.Store(Log("20240130", "POS0001", 9));

                Assert.Equal(new[] { "1", "2", "3" }, RegIds(stldDb.Query(Day("POS0001"))));
                Assert.Equal(new[] { "1", "3", "1" }, RegIds(stldDb.Query(Day(type: "TRX_Sale"))));
                // No date asked: the latest day that has matching records.
                Assert.Equal("20240131", (string)XElement.Parse(stldDb.Query(new StldQueryInfo())).Attribute("businessDate"));
                // ResultSize 1 returns the last record only and says the day has more.
                var last = XElement.Parse(stldDb.Query(new StldQueryInfo { BusinessDate = new DateTime(2024, 1, 31) }));
                Assert.Equal(new[] { "1" }, RegIds(last.ToString()));
                Assert.Equal("POS0002", (string)last.Element("Node").Attribute("id"));
                Assert.Equal("false", (string)last.Attribute("end"));
            }
        }

        [Fact]
        public void A_malformed_or_blank_log_is_logged_and_leaves_nothing_stored()
        {
            using (var kernel = PluginKernel.Start("StldDb"))
            {
                var stldDb = kernel.Channel<IStldDb>();

                // Store throws on both; under Mono the kernel's raw fault reply cannot be written (MarshalExceptionBehavior),
                // so the caller sees no exception and only what the plugin did is checked.
                Record.Exception(() => stldDb.Store("<TLD storeId=\"12\" businessDate=\"20240131\"><Node>"));
                Record.Exception(() => stldDb.Store(" "));

                var tld = XElement.Parse(stldDb.Query(Day()));
                Assert.Empty(RegIds(tld.ToString()));
                Assert.Equal("0", (string)tld.Attribute("storeId"));
                kernel.AssertLogged("Error trying to parse STLD xml");
            }
        }

        [Fact]
        public void The_StldDataProvider_generates_the_TLD_of_the_StldDb()
        {
            using (var kernel = PluginKernel.Start("StldDb", "StldDataProvider"))
            {
                var plugins = kernel.Microkernel.CompositionContainer.GetExportedValue<IPluginsManager>();
                for (var i = 0; i < 100 && plugins.PluginInstances.Count(p => p.State == PluginState.Started) < 2; i++) Thread.Sleep(100);
                kernel.Channel<IStldDb>().Store(Log("20240131", "POS0001", 1));
                var dataProviders = kernel.Microkernel.CompositionContainer.GetExportedValue<IDataProviderManager>();

                var tld = dataProviders.Generate("StldDataProvider", new Dictionary<string, object> { ["info"] = Day() });

                Assert.Equal(new[] { "1" }, RegIds(tld));
            }
        }
    }
}
