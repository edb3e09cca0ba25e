using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using ZaldeVio.Contracts.TableLocator;
using System.ComponentModel.Composition.Hosting;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// The table-locator drivers 097 (LRS) and 098 (Universal), found by the kernel's DriverFinder from a topology
    /// peripheral of type "TableLocator" (as 152's TableLocatorExtension adds it: logical name TableLocator1,
    /// parameters serverEndpoint and apiKey) under drivers/, and created by its DriverResolver for a running plugin,
    /// as it does for a plugin importing ITableLocatorDriver (the consumer, 170, is not in the build: Workflows hosts).
    /// The table-locator server is played by a listener on loopback, reached through serverEndpoint.
    /// </summary>
    public class TableLocatorTests
    {
        private static PluginKernel Kernel(string driver, string serverEndpoint)
        {
            var k = new PluginKernel("Workflows");
            var topology = Path.Combine(k.DataFolder, "topology.xml");
            File.WriteAllText(topology, File.ReadAllText(topology).Replace("nodes=\"Node1\" />", "nodes=\"Node1\">" +
                "<Peripheral type=\"TableLocator\" logicalName=\"TableLocator1\" driver=\"ZaldeVio.Driver." + driver + ".dll\">" +
                "<Parameter name=\"serverEndpoint\" value=\"" + serverEndpoint + "\" /><Parameter name=\"apiKey\" value=\"key1\" /></Peripheral></Instance>"));
            // drivers/ of 018's start, beside the kernel assemblies (the working folder).
            var drivers = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drivers", driver);
            Directory.CreateDirectory(drivers);
            foreach (var file in Directory.GetFiles(Path.Combine(PluginKernel.Checkout, "018_ZaldeVioApp", "bin", "Debug", "drivers", driver)))
                File.Copy(file, Path.Combine(drivers, Path.GetFileName(file)), true);
            return k.Start();
        }

        /// <summary>
        /// The driver as the running plugin gets it for an import of ITableLocatorDriver: asked of the plugin's own
        /// container (its resolvers first: DriverResolver) in the plugin's AppDomain, where it then answers GetTable.
        /// </summary>
        private static Probe Driver(PluginKernel k)
        {
            var plugin = k.Microkernel.CompositionContainer.GetExportedValue<IPluginsManager>().PluginInstances.Single();
            return (Probe)plugin.Domain.CreateInstance(typeof(Probe).Assembly.FullName, typeof(Probe).FullName);
        }

        public sealed class Probe : MarshalByRefObject
        {
            private readonly ITableLocatorDriver _driver = PluginStaticData.Get<CompositionContainer>(PluginStaticData.PluginCompositionContainer)
                .GetExportedValue<ITableLocatorDriver>();

            public string DriverName => _driver?.GetType().FullName;

            /// <summary>The tag's table as "Error|TableId|EndDateTime|ErrorCode|ErrorDescription" (TagInfo does not cross AppDomains).</summary>
            public string GetTable(string tagId)
            {
                var tag = _driver.GetTable(tagId);
                return tag.Error + "|" + tag.TableId + "|" + tag.EndDateTime.ToString("s") + "|" + tag.ErrorCode + "|" + tag.ErrorDescription;
            }
        }

        [Fact]
        public void LRS_returns_the_location_of_a_tag_among_the_active_orders_and_an_error_for_an_unknown_tag()
        {
            var port = PluginKernel.FreePort();
            var basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("key1:"));
            using (Loopback.Serve("http://127.0.0.1:" + port + "/", (request, body) => request.Url.AbsolutePath != "/lrs/api/v1/activeorders" ? Tuple.Create(404, "")
                : request.Headers["Authorization"] != basic ? Tuple.Create(401, "")
                : Tuple.Create(200, "{\"status\":0,\"count\":\"1\",\"items\":[{\"name\":\"12\",\"locationName\":\"T7\",\"state\":\"located\"," +
                    "\"created\":\"2026-12-13T20:00:00\",\"stateStarted\":\"2026-12-13T20:05:00\"}]}")))
            using (var k = Kernel("TableLocatorLRS", "http://127.0.0.1:" + port + "/lrs/"))
            {
                var driver = Driver(k);
                Assert.True(driver.DriverName == "ZaldeVio.Driver.TableLocatorLRS.LrsDriver", k.Log);
                Assert.Equal("False|T7|2026-12-13T20:05:00||", driver.GetTable("12"));
                Assert.Equal("True||0001-01-01T00:00:00||", driver.GetTable("99"));
            }
        }

        [Fact]
        public void Universal_returns_the_table_of_a_tag_and_an_error_for_an_unknown_tag()
        {
            var port = PluginKernel.FreePort();
            using (Loopback.Serve("http://127.0.0.1:" + port + "/", (request, body) => request.Url.AbsolutePath == "/universal/Tag/12"
                ? Tuple.Create(200, "{\"TagId\":\"12\",\"LocatorInformation\":\"T7\",\"CustomerReadinessStatus\":\"Ready\"}")
                : Tuple.Create(404, "")))
            using (var k = Kernel("TableLocatorUniversal", "http://127.0.0.1:" + port + "/universal/"))
            {
                var driver = Driver(k);
                Assert.True(driver.DriverName == "ZaldeVio.Driver.TableLocatorUniversal.UniversalDriver", k.Log);
                var table = driver.GetTable("12");
                Assert.True(table == "False|T7|0001-01-01T00:00:00||", table);
                Assert.StartsWith("True||", driver.GetTable("99"));
            }
        }
    }
}
