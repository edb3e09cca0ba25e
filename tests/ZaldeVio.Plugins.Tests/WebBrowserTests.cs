using System.Diagnostics;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.WebBrowser;

namespace ZaldeVio.Plugins.Tests
{
    public class WebBrowserTests
    {
        // The kernel's servicedetails/<ShortName>/... answers 200 for a loaded plugin, so it serves as the page the browser opens.
        private static PluginKernel Start() =>
            new PluginKernel("WebBrowser").Configure("WebBrowserConfig", "ServicePath", "servicedetails").Start();

        [Fact]
        public void Show_opens_the_form_on_the_url_of_plugin_node_and_query()
        {
            using (var kernel = Start())
            {
                Assert.True(kernel.Channel<IWebBrowser>().Show("WebBrowser", "Node1", "menu"), kernel.Log);
                var url = "Loading Url: http://localhost:" + kernel.Port + "/zaldevio/servicedetails/WebBrowser/Node1/menu";
                var watch = Stopwatch.StartNew();
                while (!kernel.Log.Contains(url) && watch.ElapsedMilliseconds < 10000) Thread.Sleep(200);
                kernel.AssertLogged(url);
            }
        }

        [Fact]
        public void Show_of_a_plugin_nobody_serves_returns_false_and_loads_no_page()
        {
            using (var kernel = Start())
            {
                Assert.False(kernel.Channel<IWebBrowser>().Show("NoSuchPlugin", "Node1", "menu"));
                Thread.Sleep(1000);
                Assert.DoesNotContain("Loading Url:", kernel.Log);
            }
        }
    }
}
