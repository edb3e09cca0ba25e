using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using Xunit;
using ZaldeVio.Contracts.PosContracts.ProductOutage;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // 152 Np6Integrator with the extensions laid out beside it, on the NP6 stand-in (stubs/NP6): each extension whose
    // plugin is installed adds that plugin on the topology.
    public class Np6IntegratorExtensionsTests
    {
        internal static PluginKernel Np6Integrator(string inTopology, params string[] installed)
        {
            // 152 is an infrastructure plugin: the kernel loads it once installed (in the topology too, it would run twice);
            // the test topology names another plugin (an empty plugin set would load every installed one).
            var kernel = new PluginKernel(inTopology);
            kernel.Installed.Add("Np6Integrator");
            kernel.Installed.AddRange(installed);
            kernel.Properties["Np6BinPath"] = Path.Combine(PluginKernel.Checkout, "stubs", "NP6", "bin");
            return kernel;
        }

        internal static PluginKernel WithPosDb(PluginKernel kernel, string posDb)
        {
            // NP6's start file names the pos-db that NP6 runs with; 152 copies it to zaldevio_pos-db.xml and reads the services.
            File.WriteAllText(Path.Combine(kernel.DataFolder, "pos-db.xml"), posDb);
            var startFile = Path.Combine(kernel.Folder, "start.np6");
            File.WriteAllText(startFile, kernel.DataFolder + "|npapp.exe " + Path.Combine(kernel.DataFolder, "pos-db.xml") + " -x -y\n");
            kernel.Properties["Np6Integrator.UpdtMain"] = "-I NP6 -F " + startFile;
            // 152 then writes NP6's new start file to <Np6BinPath>\..\bat\ (Windows path): a copy of the stand-in's bin with that folder.
            var bin = kernel.Properties["Np6BinPath"] = Path.Combine(kernel.Folder, "bin");
            Directory.CreateDirectory(Path.Combine(bin, @"..\bat\"));
            foreach (var file in new[] { "UpdtMainCore.dll", "npApp.exe" })
                File.Copy(Path.Combine(PluginKernel.Checkout, "stubs", "NP6", "bin", file), Path.Combine(bin, file));
            return kernel;
        }

        /// <summary>NP6 runs a FOE service, for which 111 adds Multichannel (on no node) with the channel of NP6's Store.wide sections.</summary>
        internal static PluginKernel WithFoeChannel(PluginKernel kernel, string url)
        {
            WithPosDb(kernel, "<PosDB><Services><Service type=\"FOE\" name=\"0001\" startonload=\"true\" /></Services></PosDB>");
            var storeDb = XElement.Load(Path.Combine(kernel.DataFolder, "store-db.xml"));
            storeDb.Element("StoreDB").Element("StoreProfile").Add(XElement.Parse("<StoreDetails><StoreId>42</StoreId></StoreDetails>"));
            storeDb.Element("StoreDB").Add(XElement.Parse("<Configurations><Configuration type=\"Store.wide\">" +
                "<Section name=\"Multichannel\"><Parameter name=\"channels\" value=\"Offers\" /></Section><Section name=\"Multichannel.Offers\">" +
                "<Parameter name=\"channelType\" value=\"ThirdPartyOffersProvider\" /><Parameter name=\"ServerEndpoint\" value=\"" + url + "\" /></Section>" +
                "</Configuration></Configurations>"));
            storeDb.Save(Path.Combine(kernel.DataFolder, "store-db.xml"));
            return kernel;
        }

        private static bool Started(PluginKernel kernel, string plugin)
        {
            return kernel.WaitForLog("Plugin ZaldeVio.Plugin." + plugin + ".dll started!");
        }

        [Fact]
        public void Without_NP6_services_ProductOutage_and_USUtilities_are_added_StationMapper_is_not_and_an_extension_without_its_plugin_is_skipped()
        {
            using (var kernel = Np6Integrator("StationMapper", "ProductOutage", "USUtilities").Start())
            {
                Assert.True(Started(kernel, "ProductOutage"), kernel.Log);
                Assert.Equal(new[] { 1001 }, kernel.Channel<IProductOutage>().GetOutageProducts());
                Assert.True(Started(kernel, "USUtilities"), kernel.Log);
                kernel.AssertLogged("Extension BiometricsPOSExtension will not be started because it depends on the following plug-ins to be installed: [BiometricsPOS]");
                kernel.AssertLogged("Could not find any service of type 'PST' configured to be started.Station Mapper will not start.");
            }
        }

        [Fact]
        public void With_POS_and_PST_services_started_on_load_Workflows_Reports_and_StationMapper_are_added_and_configured()
        {
            var kernel = WithPosDb(Np6Integrator("ProductOutage", "Workflows", "Reports", "StationMapper"), "<PosDB><Services>" +
                "<Service type=\"POS\" name=\"0001\" startonload=\"true\" /><Service type=\"PST\" name=\"0001\" startonload=\"true\" />" +
                "<Service type=\"POS\" name=\"0002\" startonload=\"false\" /></Services></PosDB>");
            using (kernel.Start())
            {
                Assert.True(Started(kernel, "Reports"), kernel.Log);
                Assert.True(Started(kernel, "Workflows"), kernel.Log);
                var workflows = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>().ReadNodeSection("Workflows", "POS0001");
                Assert.Equal(kernel.Port.ToString(), workflows.Get("WorkflowHttpPort").ValueString);
                Assert.Equal("POS0001", workflows.Get("WorkflowHttpPrefix").ValueString);
                Assert.DoesNotContain("POS0002", kernel.Log);
                // Added on the topology (166 itself did not start here: it was unloaded after "prepared", cause left to 166).
                kernel.AssertLogged("Found service named as 'PST0001' configured to be started.Adding Station Mapper on topology.");
                kernel.AssertLogged("Creating plugin: ZaldeVio.Plugin.StationMapper.dll");
            }
        }

        [Fact]
        public void With_a_PST_service_USReports_operations_list_the_server_listed_ALRIDEX_node_and_each_tax_chains_own_tax_types()
        {
            var kernel = WithPosDb(Np6Integrator("Reports"), "<PosDB><Services>" +
                "<Service type=\"POS\" name=\"0001\" startonload=\"true\" /><Service type=\"PST\" name=\"0001\" startonload=\"true\" /></Services></PosDB>");
            var storeDb = XElement.Load(Path.Combine(kernel.DataFolder, "store-db.xml"));
            storeDb.Element("StoreDB").Add(XElement.Parse("<TaxTable><TaxChain statusCode=\"ACTIVE\"><TaxChainId>1</TaxChainId><TaxTypeId taxId=\"11\" /></TaxChain>" +
                "<TaxChain statusCode=\"ACTIVE\"><TaxChainId>2</TaxChainId><TaxTypeId taxId=\"12\" /></TaxChain></TaxTable>"), XElement.Parse("<Configurations>" +
                "<Configuration type=\"Store.wide\"><Section name=\"OperationMode\"><Parameter name=\"LoadReportNodesOnServer\" value=\"ALRIDEX0007\" /></Section></Configuration></Configurations>"));
            storeDb.Save(Path.Combine(kernel.DataFolder, "store-db.xml"));
            using (kernel.Start())
            {
                Assert.True(Started(kernel, "Reports"), kernel.Log);
                var section = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>().ReadSection("USReportsOperations");
                Assert.Equal(new[] { "POS0001", "ALRIDEX0007" }, section.ListSubSections.Single(l => l.Name == "ReportsNodes").Elements.Select(n => n.Get("NodeName").ValueString));
                var chains = section.SubSections.Single(s => s.Name == "Common").SubSections.Single(s => s.Name == "TaxTable").ListSubSections.Single(l => l.Name == "TaxChains").Elements;
                Assert.Equal(new[] { "11", "12" }, chains.Select(c => c.ListSubSections.Single(l => l.Name == "TaxTypeIds").Elements.Single().Get("taxId").ValueString));
                kernel.AssertLogged("[Reports] Adding plugin on topology on node 'ALRIDEX0007'");   // 116, on the same list
            }
        }

        [Fact]
        public void With_ALRIDEX_services_with_an_HTML_UI_ALRIDEX_is_added_for_a_kitchen_screen_and_ORB_for_an_order_board()
        {
            // 110 takes an ALRIDEX service without an ORB monitor type (its UI port from the service's AlridexUI adaptor), 113 one with it.
            const string html = "<Section name=\"OperationMode\"><Parameter name=\"isHtmlUi\" value=\"true\" /></Section>";
            var port = PluginKernel.FreePort();
            var kernel = WithPosDb(Np6Integrator("ProductOutage", "ALRIDEX", "ORB"), "<PosDB><Services>" +
                "<Service type=\"ALRIDEX\" name=\"0021\" startonload=\"true\"><Configuration>" + html + "</Configuration><Adaptors><Adaptor name=\"npAdpAlridexUI\">" +
                "<Section name=\"main\"><Parameter name=\"alridexUIPort\" value=\"" + port + "\" /></Section></Adaptor></Adaptors></Service>" +
                "<Service type=\"ALRIDEX\" name=\"0022\" startonload=\"true\"><Configuration>" + html +
                "<Section name=\"WayOfWork\"><Parameter name=\"monitorType\" value=\"ORB\" /></Section></Configuration></Service></Services></PosDB>");
            using (kernel.Start())
            {
                Assert.True(Started(kernel, "ALRIDEX"), kernel.Log);
                new TcpClient("127.0.0.1", port).Dispose();   // the kitchen screen's production connection, on the port 110 configured
                Assert.True(Started(kernel, "ORB"), kernel.Log);
                Assert.DoesNotContain("Failed to load ORB plugin instance", kernel.Log);
            }
        }

        [Fact]
        public void With_a_WAY_service_and_offers_enabled_as_True_OffersClient_is_added()
        {
            var kernel = WithPosDb(Np6Integrator("ProductOutage", "OffersClient", "PromotionEngine"),
                "<PosDB><Services><Service type=\"WAY\" name=\"0001\" startonload=\"true\" /></Services></PosDB>");
            var storeDb = XElement.Load(Path.Combine(kernel.DataFolder, "store-db.xml"));
            storeDb.Element("StoreDB").Add(XElement.Parse("<Configurations><Configuration type=\"Store.wide\">" +
                "<Section name=\"Offers\"><Parameter name=\"isEnabled\" value=\"True\" /></Section></Configuration></Configurations>"));
            storeDb.Save(Path.Combine(kernel.DataFolder, "store-db.xml"));
            using (kernel.Start())
                kernel.AssertLogged("Creating plugin: ZaldeVio.Plugin.OffersClient.dll");
        }

        [Fact]
        public void With_a_FOE_service_Multichannel_is_added_with_the_channel_NP6_names_and_NP6s_generic_request_reaches_it()
        {
            // The channel's server: a loopback stand-in for the third-party offers server (102) answering one request.
            var offers = new HttpListener();
            var url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/";
            offers.Prefixes.Add(url);
            offers.Start();
            var served = Task.Run(() =>
            {
                var context = offers.GetContext();
                var body = Encoding.UTF8.GetBytes("{\"ResponseCode\":0}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                return context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
            });
            var kernel = WithFoeChannel(Np6Integrator("ProductOutage", "Multichannel"), url);
            using (offers)
            using (kernel.Start())
            {
                Assert.True(Started(kernel, "Multichannel"), kernel.Log);
                var section = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>().ReadSection("Multichannel");   // 111 writes it for every node
                var channel = section.ListSubSections.Single(l => l.Name == "Channels").Elements.Single();
                Assert.Equal("ThirdPartyOffersProvider", channel.Get("ChannelType").ValueString);
                var parameters = channel.ListSubSections.Single(l => l.Name == "Parameters").Elements.ToDictionary(p => p.Get("Key").ValueString, p => p.Get("Value").ValueString);
                Assert.Equal(url, parameters["ServerEndpoint"]);
                Assert.Equal("42", parameters["StoreId"]);

                // As NP6 calls it: the command XML, its parameters forwarded to 151 and on to the channel's provider.
                var response = kernel.Send("POST", "services/INp6Integrator/ExecuteZaldeVioCommand", JsonConvert.SerializeObject(new { commandXml =
                    "<Message><Command>MultichannelGenericValleroRequest</Command><Parameters><Parameter name='Action' value='UndoRedeem' />" +
                    "<Parameter name='CustomerId' value='7' /><Parameter name='OfferId' value='11' /></Parameters><Payload>{}</Payload></Message>" }));
                Assert.True(served.Wait(30000), kernel.Log);
                Assert.Equal("POST /offers/7/11/undoRedeem", served.Result);
                // 102's answer as 111 reads it: success, with the server's reply (and its status) as the payload.
                var answer = XElement.Parse(JsonConvert.DeserializeObject<string>(response.Value));
                Assert.Equal("true", answer.Element("Success").Value);
                Assert.Equal(200, (int)Newtonsoft.Json.Linq.JObject.Parse(answer.Element("Payload").Value)["Status"]);
            }
        }
    }
}
