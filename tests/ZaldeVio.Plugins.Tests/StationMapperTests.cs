using System;
using System.Collections.Concurrent;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Contracts.StationMapper.Messages;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// One kernel for the class, with FileSync (StationMapper imports its service on load) and StationMapper on Node1;
    /// endpoints POS1 and KIOSK1 from PosData/Endpoints.xml. When FileSync's service is not yet located, the kernel
    /// restarts StationMapper after 5 s and its database then answers only after about a minute: the first call is retried for up to 90 s.
    /// </summary>
    public sealed class StationMapperKernel : IDisposable
    {
        public readonly PluginKernel Kernel;

        public StationMapperKernel()
        {
            Kernel = PluginKernel.Start("FileSync", "StationMapper");
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 90)
            {
                try { if (Kernel.Send("GET", "StationMapper/Node1/api/EndpointAliasMappings").Key == HttpStatusCode.OK) break; }
                catch (WebException) { }
                System.Threading.Thread.Sleep(1000);
            }
        }

        public void Dispose() => Kernel.Dispose();
    }

    public class StationMapperTests : IClassFixture<StationMapperKernel>
    {
        const string Api = "StationMapper/Node1/api/";
        readonly PluginKernel _kernel;

        public StationMapperTests(StationMapperKernel fixture) => _kernel = fixture.Kernel;

        /// <summary>A call to the plugin's web host that must answer with the given status; gives the body.</summary>
        string Send(string method, string path, HttpStatusCode expected, string body = null)
        {
            var r = _kernel.Send(method, Api + path, body);
            Assert.True(expected == r.Key, r.Key + " " + r.Value + "\n" + _kernel.Log);
            return r.Value;
        }

        JToken Get(string path) => JToken.Parse(Send("GET", path, HttpStatusCode.OK));

        [Fact]
        public void An_alias_mapped_through_CRUD_gives_its_endpoint_whatever_the_case()
        {
            Send("PUT", "EndpointAliasMappings/front", HttpStatusCode.NoContent, "{\"EndpointId\":\"POS1\"}");
            Assert.Contains("\"id\":\"FRONT\"", Send("GET", "EndpointAliasMappings", HttpStatusCode.OK).Replace(" ", ""));
            var endpoint = Get("EndpointByAlias/Front");
            Assert.Equal("POS1", (string)endpoint["Id"]);
            Assert.Equal("NullPrinterDriver", (string)endpoint["Peripherals"][0]["Driver"]);
        }

        [Fact]
        public void An_ip_mapping_gives_its_endpoint()
        {
            Send("PUT", "EndpointIpMappings/10.0.0.21", HttpStatusCode.NoContent, "{\"EndpointId\":\"KIOSK1\"}");
            Assert.Equal("KIOSK1", (string)Get("EndpointByIp/10.0.0.21")["Id"]);
        }

        [Fact]
        public void A_mac_mapping_posted_by_a_station_is_kept_under_its_hardware_address()
        {
            // The station's address is loopback here, which the resolver answers with this machine's first interface (no ARP).
            Send("POST", "EndpointMacMappings", HttpStatusCode.NoContent, "{\"EndpointId\":\"KIOSK1\"}");
            var mac = (string)Get("EndpointMacMappings")[0]["id"];
            Assert.Equal("KIOSK1", (string)Get("EndpointByMac/" + mac)["Id"]);
        }

        [Fact]
        public void A_redirect_mapping_is_stored_listed_and_deleted()
        {
            Send("PUT", "AliasMappings/kitchen", HttpStatusCode.NoContent, "{\"Service\":\"ALRIDEX\",\"Node\":\"Node1\"}");
            var mapping = Get("AliasMappings")[0];
            Assert.Equal("KITCHEN", (string)mapping["id"]);
            Assert.Equal("ALRIDEX", (string)mapping["service"]);
            Assert.Equal("", (string)mapping["serviceAlias"]);
            Send("DELETE", "AliasMappings/kitchen", HttpStatusCode.NoContent);
            Assert.Empty(Get("AliasMappings"));
        }

        [Fact]
        public void Editing_an_endpoints_peripherals_publishes_EndpointChanged()
        {
            var changed = new BlockingCollection<EndpointChangedMessage>();
            _kernel.Hub.Subscribe<EndpointChangedMessage>("EndpointChanged", changed.Add);
            Send("POST", "Peripherals", HttpStatusCode.OK, "{\"Id\":\"KIOSK1\",\"Peripherals\":[{\"Type\":\"Scanner\",\"LogicalName\":\"Scanner1\",\"Driver\":\"NullScannerDriver\",\"Parameters\":[]}]}");
            Assert.True(changed.TryTake(out var message, 10000), _kernel.Log);
            Assert.Equal("KIOSK1", message.Id);
            Assert.Contains("\"NullScannerDriver\"", Send("GET", "Peripherals", HttpStatusCode.OK));
        }

        [Fact]
        public void An_unknown_alias_is_answered_with_the_endpoint_wizard_and_an_invalid_one_is_refused()
        {
            var notFound = JToken.Parse(Send("GET", "EndpointByAlias/nobody", HttpStatusCode.NotFound));
            Assert.EndsWith("/zaldevio/StationMapper/Node1/?mapping=Alias&id=NOBODY#endpointWizard", (string)notFound["EndpointWizardUrl"]);
            Send("GET", "EndpointByAlias/a.b", HttpStatusCode.BadRequest);
            // With no mapping, the alias itself is tried as an endpoint id.
            Assert.Equal("KIOSK1", (string)Get("EndpointByAlias/kiosk1")["Id"]);
        }
    }
}
