using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Xunit;

namespace ZaldeVio.Plugins.Tests
{
    public class SampleTopologyTests
    {
        // 018's start with the sample topology, from 018's own layout: every plugin in one kernel, each with its own folder's
        // contract copies. AutoBundling and ProductsDb share the ProductsDb contract; a plugin started before one it reads
        // from fails and is started again by the kernel.
        [Fact]
        public void Every_plugin_of_the_sample_topology_starts_and_AutoBundling_reads_its_combos_from_ProductsDb()
        {
            using (var kernel = PluginKernel.StartSample(240))
            {
                Assert.Empty(kernel.NotStarted);
                var bundled = kernel.Send("POST", "services/IAutoBundling/ProcessAutoBundlingRequest?shouldInsertItens=false",
                    JsonConvert.SerializeObject(new { Promotions = new object[0], SaleItems = new[] { 100, 200, 310 }.Select((code, line) =>
                        new { ProductCode = code, ItemCode = line + 1, Quantity = 1, Children = new object[0] }) }));
                Assert.True(bundled.Key == HttpStatusCode.OK, bundled.Value);
                Assert.Contains("ccmCode=\"1000\"", JsonConvert.DeserializeObject<string>(bundled.Value));
            }
        }
    }
}
