using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Xunit;

namespace ZaldeVio.Plugins.Tests
{
    // 117 Routing: NP6's routing hooks, sent as NP6 sends them (152's ExecuteZaldeVioCommand), go to the running
    // IRoutingExtension with the lowest priority. Here that is 119 (TableLocator on, SmartRouting off in NP6's Store.wide),
    // which has added 170 on the topology, written its TableLocatorConfig and calls its ITableLocatorRouting.
    public class RoutingExtensionTests
    {
        [Fact]
        public void TalvoNoHook_BeforeRoute_and_ProductionReady_reach_the_table_locator_routing_when_smart_routing_is_off()
        {
            var k = new PluginKernel();
            var topology = Path.Combine(k.DataFolder, "topology.xml");
            File.WriteAllText(topology, File.ReadAllText(topology).Replace("ids=\"\"", "ids=\"None\""));  // no plugin on the node
            k.Installed.AddRange(new[] { "Np6Integrator", "TableLocatorRouting" });
            // NP6 (stubs/NP6) running a pos-db with a QUE service.
            Np6IntegratorExtensionsTests.WithPosDb(k, "<PosDB><Services><Service type=\"QUE\" name=\"0001\" startonload=\"true\" /></Services></PosDB>");
            var storeDb = XElement.Load(Path.Combine(k.DataFolder, "store-db.xml"));
            storeDb.Element("StoreDB").Add(XElement.Parse("<Configuration type=\"Store.wide\"><Section name=\"TableLocator\">" +
                "<Parameter name=\"isEnabled\" value=\"true\" /><Parameter name=\"driver\" value=\"ZaldeVio.Driver.TableLocatorUniversal.dll\" />" +
                "<Parameter name=\"serverEndpoint\" value=\"http://127.0.0.1:9/\" /></Section></Configuration>"));
            storeDb.Save(Path.Combine(k.DataFolder, "store-db.xml"));
            using (k.Start())
            {
                k.WaitForLog("Plugin ZaldeVio.Plugin.TableLocatorRouting.dll started!");
                string Command(string name, string payload) => JsonConvert.DeserializeObject<string>(k.Send("POST", "services/INp6Integrator/ExecuteZaldeVioCommand",
                    JsonConvert.SerializeObject(new { commandXml = new XElement("Message", new XElement("Command", name), new XElement("Payload", payload)).ToString() })).Value);
                string Route(string destinationType) => Command("TalvoNoHook_BeforeRoute", "<BeforeRouteHookRequest destination=\"2\" destinationType=\"" + destinationType +
                    "\" originator=\"POS0001\" businessDay=\"2026-12-13\"><Order orderKey=\"POS0001:42\" tableTagId=\"12\" saleType=\"EatIn\" trackSaleStatus=\"128\" />" +
                    "<Parameters><Parameter name=\"tableServiceMode\" value=\"TableService\" /></Parameters></BeforeRouteHookRequest>");

                Route("Store");
                string expo = null;
                for (var i = 0; i < 50 && (expo = Route("Expedition")).Contains("TableTagIdDisplay") == false; i++) Thread.Sleep(200);
                Assert.True(expo.StartsWith("<BeforeRouteHookResponse"), expo + "\n" + k.Log);
                Assert.Equal("E12", XElement.Parse(expo).Descendants("Parameter").Single(p => (string)p.Attribute("name") == "TableTagIdDisplay").Attribute("value").Value);
                Assert.Equal("Processed", Command("ProductionReady", "<Message />"));   // 170's ProcessNotification, as 119 answers it
            }
        }
    }
}
