using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Stld;

namespace ZaldeVio.Plugins.Tests
{
    public class STLDConsumerTests
    {
        // The station's log of one day: one event per RegId on POS0001, RegId 1 being the day-open.
        private static void Day(string folder, string day, params int[] regIds) =>
            new XElement("TLD", new XAttribute("storeId", 12), new XAttribute("businessDate", day),
                new XElement("Node", new XAttribute("id", "POS0001"),
                    regIds.Select(id => id == 1
                        ? new XElement("Event", new XAttribute("RegId", id), new XAttribute("Type", "TRX_DayOpen"), new XAttribute("Time", day + "060000"),
                            new XElement("TRX_DayOpen", new XAttribute("BusinessDate", day)))
                        : new XElement("Event", new XAttribute("RegId", id), new XAttribute("Type", "TRX_Sale"), new XAttribute("Time", day + "120000")))))
                .Save(Path.Combine(folder, day + ".xml"));

        private static string[] Stored(PluginKernel kernel, string day) =>
            XElement.Parse(kernel.Channel<IStldDb>().Query(new StldQueryInfo
                { BusinessDate = DateTime.ParseExact(day, "yyyyMMdd", null), PosId = "POS0001", ResultSize = 50 }))
                .Descendants("Event").Select(e => (string)e.Attribute("RegId")).ToArray();

        private static void WaitStored(PluginKernel kernel, string day, params string[] regIds)
        {
            for (var i = 0; i < 60 && !Stored(kernel, day).SequenceEqual(regIds); i++) Thread.Sleep(500);
            Assert.Equal(regIds, Stored(kernel, day));
        }

        private static void Run(Action<PluginKernel, string> test) => Run((kernel, folder, down) => test(kernel, folder));

        // The Way stand-in on loopback, reached through the plugin's Url setting; polled every second, 2 events a request.
        // down(during) stops the station, runs during and starts it again on the same url.
        private static void Run(Action<PluginKernel, string, Action<Action>> test)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "way-" + Guid.NewGuid().ToString("N"))).FullName;
            var url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/goform/RPC2";
            var way = new WayServer.WayServer(url, folder);
            way.Start();
            var kernel = new PluginKernel("StldDb", "STLDConsumer")
                .Configure("STLDConsumer", "Url", url).Configure("STLDConsumer", "Interval", "00:00:01")
                .Configure("STLDConsumer", "MaxEventsByRequest", "2");
            try
            {
                test(kernel, folder, during => { way.Stop(); during(); way = new WayServer.WayServer(url, folder); way.Start(); });
            }
            finally
            {
                kernel.Dispose();
                way.Stop();
                foreach (var used in Directory.GetDirectories(Path.GetTempPath(), Path.GetFileName(folder) + "*")) Directory.Delete(used, true);
            }
        }

        [Fact]
        public void The_timer_imports_the_station_log_into_StldDb_and_goes_on_from_its_checkpoint()
        {
            Run((kernel, folder) =>
            {
                Day(folder, "20240131", 1, 2, 3);
                kernel.Start();
                WaitStored(kernel, "20240131", "1", "2", "3");

                Day(folder, "20240131", 1, 2, 3, 4);
                WaitStored(kernel, "20240131", "1", "2", "3", "4");
            });
        }

        [Fact]
        public void An_old_day_the_station_no_longer_answers_is_dropped_for_the_current_day()
        {
            Run((kernel, folder) =>
            {
                Day(folder, "20240130", 1, 2);
                kernel.Start();
                WaitStored(kernel, "20240130", "1", "2");

                File.Delete(Path.Combine(folder, "20240130.xml"));
                Day(folder, DateTime.Today.ToString("yyyyMMdd"), 2, 3);
                WaitStored(kernel, DateTime.Today.ToString("yyyyMMdd"), "2", "3");
                kernel.AssertLogged("empty response for business day 20240130 and checkpoint 2. The consumer will ignore this date");
            });
        }

        [Fact]
        public void Days_skipped_between_two_day_opens_of_a_register_are_requested_for_it()
        {
            Run((kernel, folder) =>
            {
                Day(folder, "20240101", 1, 2);
                kernel.Start();
                WaitStored(kernel, "20240101", "1", "2");

                // The station ends 20240101 and the consumer starts again at the latest day, 20240103 (the folder is
                // swapped whole, so no request sees a part of it).
                var next = Directory.CreateDirectory(folder + ".next").FullName;
                Day(next, "20240101", 1, 2, 3);
                Day(next, "20240102", 1, 2);
                Day(next, "20240103", 1);
                Directory.Move(folder, folder + ".old");
                Directory.Move(next, folder);
                WaitStored(kernel, "20240103", "1");
                WaitStored(kernel, "20240102", "1", "2");
                WaitStored(kernel, "20240101", "1", "2", "3");
            });
        }

        [Fact]
        public void An_old_day_is_not_dropped_while_the_station_cannot_be_reached()
        {
            Run((kernel, folder, down) =>
            {
                Day(folder, "20240130", 1, 2);
                kernel.Start();
                WaitStored(kernel, "20240130", "1", "2");

                down(() =>
                {
                    kernel.AssertLogged("Error on xmlrpc data request");
                    Day(folder, "20240130", 1, 2, 3);
                    Day(folder, DateTime.Today.ToString("yyyyMMdd"), 2);
                });
                WaitStored(kernel, "20240130", "1", "2", "3");
            });
        }
    }
}
