using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>One kernel for the class: Mono crashed (SIGSEGV) opening SystemMonitor's web host again in a later kernel of the process.</summary>
    public class SystemMonitorKernel : IDisposable
    {
        public readonly PluginKernel Kernel = PluginKernel.Start("SystemMonitor", "USUtilities");
        public void Dispose() => Kernel.Dispose();
    }

    /// <summary>
    /// SystemMonitor's web API (/zaldevio/SystemMonitor/Node1/api/...), with USUtilities as the second plugin of the kernel.
    /// </summary>
    public class SystemMonitorTests : IClassFixture<SystemMonitorKernel>
    {
        readonly PluginKernel k;
        public SystemMonitorTests(SystemMonitorKernel fixture) { k = fixture.Kernel; }

        /// <summary>The technician's password of the day: the last digits of year, month and day.</summary>
        static string Password => "" + DateTime.Today.Year % 10 + DateTime.Today.Month % 10 + DateTime.Today.Day % 10;

        JArray Get(string controller)
        {
            var r = k.Send("GET", "SystemMonitor/Node1/api/" + controller);
            Assert.True(r.Key == HttpStatusCode.OK, r.Value);
            return JArray.Parse(r.Value);
        }

        JToken Plugin(string name) => Get("Plugins").Single(p => (string)p["name"] == name);

        KeyValuePair<HttpStatusCode, string> Post(string controller, object pluginId, string password) =>
            k.Send("POST", "SystemMonitor/Node1/api/" + controller, "{\"Password\":\"" + password + "\",\"PluginId\":\"" + pluginId + "\"}");

        void WaitForState(string name, string state)
        {
            for (var i = 0; i < 60 && (string)Plugin(name)["state"] != state; i++) Thread.Sleep(500);
            Assert.True(state == (string)Plugin(name)["state"], k.Log);
        }

        [Fact]
        public void Plugins_lists_the_kernels_plugins_with_their_state_and_node()
        {
            var plugins = Get("Plugins");
            Assert.Equal(new[] { "SystemMonitor", "USUtilities" }, plugins.Select(p => (string)p["name"]).OrderBy(n => n));
            Assert.All(plugins, p => Assert.Equal("Started", (string)p["state"]));
            Assert.All(plugins, p => Assert.Equal("Node1", (string)p["node"]));
        }

        [Fact]
        public void Processes_gives_the_kernels_process_with_the_plugins_it_runs()
        {
            var process = Get("Processes").Single();
            Assert.Equal(Process.GetCurrentProcess().Id, (int)process["id"]);
            Assert.Equal(new[] { "TELRAVIO Microkernel", "SystemMonitor", "USUtilities" }, process["running"].Select(r => (string)r).OrderBy(r => r != "TELRAVIO Microkernel").ThenBy(r => r));
            Assert.True((long)process["memoryUsage"] > 0);
        }

        [Fact]
        public void StopPlugin_and_StartPlugin_stop_and_start_another_plugin()
        {
            var id = Plugin("USUtilities")["id"];
            Assert.Equal(HttpStatusCode.OK, Post("StopPlugin", id, Password).Key);
            WaitForState("USUtilities", "Uncreated");
            Assert.Equal(HttpStatusCode.OK, Post("StartPlugin", id, Password).Key);
            WaitForState("USUtilities", "Started");
        }

        [Fact]
        public void A_wrong_password_is_refused_and_an_unknown_plugin_stops_nothing()
        {
            var id = Plugin("SystemMonitor")["id"];
            var refused = Post("StopPlugin", id, Password == "000" ? "111" : "000");
            Assert.Equal(HttpStatusCode.Unauthorized, refused.Key);
            Assert.Equal("\"Invalid Password\"", refused.Value);
            Assert.Equal(HttpStatusCode.Unauthorized, Post("StopPlugin", id, Password + "0").Key);

            Assert.Equal(HttpStatusCode.OK, Post("StopPlugin", Guid.NewGuid(), Password).Key);
            Thread.Sleep(2000);
            Assert.Equal("Started", (string)Plugin("SystemMonitor")["state"]);
        }
    }
}
