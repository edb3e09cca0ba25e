using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Np6Messaging;

namespace ZaldeVio.Plugins.Tests
{
    // 152 Np6Integrator: the orchestrator of the POS node. It starts only where NP6 (UpdtMainCore.dll in -DNp6BinPath) is
    // installed; then it reads NP6's data files, hosts the INp6IntegratorExtensions beside it and serves NP6 commands.
    // It is an infrastructure plugin: the kernel runs it on every instance, so the tests install it and put it on no node.
    public class Np6IntegratorTests
    {
        [Fact]
        public void Without_NP6_it_logs_that_NP6_is_not_installed_and_stays_idle()
        {
            var kernel = Kernel();
            kernel.Properties["Np6BinPath"] = Path.Combine(kernel.Folder, "NoNP6");
            using (Started(kernel))
            {
                kernel.AssertLogged("NP6 UpdtMainCore.dll was not found. Np6Integrator plugin will not be functional.");
                Assert.DoesNotContain("Starting Np6Integrator extension", kernel.Log);
            }
        }

        [Fact]
        public void With_NP6_it_starts_the_extensions_whose_plugin_is_installed_and_they_add_it_on_the_topology()
        {
            using (var kernel = Np6("<Section name=\"CustomerPreferenceBarcode\"><Parameter name=\"enable\" value=\"true\" /></Section>", "CustomerPreferenceBarcode"))
            {
                kernel.AssertLogged("Finished starting Np6Integrator extension 'CustomerPreferenceBarcodeExtension'");
                kernel.AssertLogged("Plugin ZaldeVio.Plugin.CustomerPreferenceBarcode.dll started!");
            }
        }

        [Fact]
        public void ProductsDb_that_its_extension_adds_is_started_and_reads_a_product()
        {
            using (var kernel = Np6("", "ProductsDb"))   // 115 adds ProductsDb, with no NP6 service or setting
            {
                kernel.AssertLogged("Plugin ZaldeVio.Plugin.ProductsDb.dll started!");
                Assert.Equal("Sandwich Meal", kernel.Channel<IProductsDb>().LoadProductByCode(1000).LongName);
            }
        }

        [Fact]
        public void A_store_wide_parameter_without_a_value_gives_the_getters_fallback()
        {
            // 107 reads Store.wide/CustomerPreferenceBarcode/enable with the fallback "false": no value, no plugin.
            using (var kernel = Np6("<Section name=\"CustomerPreferenceBarcode\"><Parameter name=\"enable\" /></Section>", "CustomerPreferenceBarcode"))
            {
                kernel.AssertLogged("[CustomerPreferenceBarcode] feature is disabled.");
                Assert.DoesNotContain("Creating plugin: ZaldeVio.Plugin.CustomerPreferenceBarcode.dll", kernel.Log);
            }
        }

        [Fact]
        public void ExecuteZaldeVioCommand_runs_a_registered_command_and_answers_an_unknown_one_with_nothing()
        {
            using (var kernel = Np6(""))
            {
                // As NP6 calls it: a JSON POST with the command XML wrapped in commandXml.
                var reload = kernel.Send("POST", "services/INp6Integrator/ExecuteZaldeVioCommand", "{\"commandXml\":\"<Message><Command>ReloadConfiguration</Command></Message>\"}");
                Assert.Equal(HttpStatusCode.OK, reload.Key);
                Assert.Equal("\"NoError\"", reload.Value);
                kernel.AssertLogged("Calling reloading for each extension");

                var unknown = kernel.Send("POST", "services/INp6Integrator/ExecuteZaldeVioCommand", "{\"commandXml\":\"<Message><Command>Nope</Command></Message>\"}");
                Assert.Equal("\"\"", unknown.Value);
                kernel.AssertLogged("Unknown ZaldeVio command: [Nope]");
            }
        }

        [Fact]
        public void A_command_that_an_extension_registers_runs_through_ExecuteZaldeVioCommand()
        {
            // 112 registers the operator statistics commands and adds OperatorStatistics for a WAY service started on load.
            var kernel = Np6IntegratorExtensionsTests.WithPosDb(Kernel("OperatorStatistics"),
                "<PosDB><Services><Service type=\"WAY\" name=\"0001\" startonload=\"true\" /></Services></PosDB>");
            using (Started(kernel))
            {
                kernel.WaitForLog("Plugin ZaldeVio.Plugin.OperatorStatistics.dll started!");
                string Command(string name, string parameters) => JsonConvert.DeserializeObject<string>(kernel.Send("POST", "services/INp6Integrator/ExecuteZaldeVioCommand",
                    JsonConvert.SerializeObject(new { commandXml = "<Message><Command>" + name + "</Command><Parameters>" + parameters + "</Parameters></Message>" })).Value);
                const string op1 = "<Parameter name='BusinessDay' value='20261213' /><Parameter name='OperatorId' value='op1' />";

                var updated = Command("ReductionPromoControllerIncreaseAuthorizedOperations", op1 + "<Parameter name='ReductionIncrease' value='2' /><Parameter name='PromoIncrease' value='1' />");
                Assert.True(XElement.Parse(updated).Element("Success").Value == "true", updated + kernel.Log);
                var statistics = XElement.Parse(Command("ReductionPromoControllerGetAuthorizedOperations", op1)).Elements("Parameter");
                Assert.Equal(new[] { "Reductions=2", "Promos=1" }, statistics.Select(p => p.Attribute("name").Value + "=" + p.Attribute("value").Value));
            }
        }

        [Fact]
        public void Np6MessagingSendReceive_goes_to_the_handler_of_the_named_resource_and_returns_its_reply()
        {
            using (var kernel = Np6(""))
            using (var pos = new Np6MessagingController())
            {
                kernel.AssertLogged("Plugin ZaldeVio.Plugin.Np6Integrator.dll started!");
                // The POS side, as NP6 holds it: a resource with a handler for the command on the messaging library stand-in.
                pos.Initialize();
                pos.AddResource("POS0001");
                pos.AddMsgHandler((ushort)77, "POS0001", (request, source) =>
                    new NpMessage((ushort)78, null, Encoding.ASCII.GetBytes(source + ":" + Encoding.ASCII.GetString(request.Payload))));

                // The operation of the plugin the kernel started, as its WCF host calls it: its two byte[] parameters cannot
                // go through the kernel's web binding on Mono (one body parameter, no byte[] in a query string).
                var np6Integrator = (INp6Integrator)kernel.Microkernel.CompositionContainer.GetExportedValue<IPluginsManager>()
                    .PluginInstances.Single(p => p.Descriptor.ShortName == "Np6Integrator").Plugin;
                var reply = np6Integrator.Np6MessagingSendReceive(77, "POS0001", new byte[0], Encoding.ASCII.GetBytes("ping"));

                Assert.Equal(78, reply.UCommand);
                Assert.Matches("^NPS[0-9]{4}:ping$", Encoding.ASCII.GetString(reply.Payload));
            }
        }

        [Fact]
        public void Server_centric_moves_the_html_services_of_the_default_ALRIDEX_group_into_that_groups_pos_db()
        {
            // A start-on-load PST service with a used PST in ServerCentric deployment: 152 takes the HTML ALRIDEX and the ZaldeVio
            // GPR services (group ALRIDEX by default) out of NP6's pos-db and writes them into a pos-db of their own.
            var kernel = Np6IntegratorExtensionsTests.WithPosDb(Kernel(), "<PosDB><Services>" +
                "<Service type=\"PST\" name=\"0001\" startonload=\"true\"><UsedServices><Group serviceType=\"PST\"><Member name=\"2\" /></Group></UsedServices></Service>" +
                "<Service type=\"ALRIDEX\" name=\"0001\" startonload=\"true\"><Configuration><Section name=\"OperationMode\"><Parameter name=\"isHtmlUi\" value=\"true\" /></Section></Configuration></Service>" +
                "<Service type=\"GPR\" name=\"0001\" startonload=\"true\"><Configuration><Section name=\"main\"><Parameter name=\"isZaldeVio\" value=\"true\" /></Section></Configuration></Service>" +
                "</Services></PosDB>");
            var storeDb = XElement.Load(Path.Combine(kernel.DataFolder, "store-db.xml"));
            storeDb.Element("StoreDB").Add(XElement.Parse("<Configuration type=\"Store.wide\"><Section name=\"OperationMode\"><Parameter name=\"DeploymentMode\" value=\"ServerCentric\" /></Section></Configuration>"));
            storeDb.Save(Path.Combine(kernel.DataFolder, "store-db.xml"));
            using (Started(kernel))
            {
                var generated = Path.Combine(kernel.DataFolder, "_00_ALRIDEXsc_zaldevio_pos-db.xml");
                Assert.True(File.Exists(generated), kernel.Log);
                Assert.Equal(new[] { "ALRIDEX0001", "GPR0001" }, XElement.Load(generated).Descendants("Service").Select(s => (string)s.Attribute("type") + (string)s.Attribute("name")));
            }
        }

        [Fact]
        public void GetDataRequestTypes_lists_the_data_types_of_the_running_data_providers()
        {
            var kernel = new PluginKernel("StldDb", "StldDataProvider");
            kernel.Installed.Add("Np6Integrator");
            using (Started(kernel))
            {
                Assert.Contains("StldDataProvider", kernel.Channel<INp6Integrator>().GetDataRequestTypes().ToList());
            }
        }

        private static PluginKernel Kernel(params string[] installed)
        {
            var kernel = new PluginKernel();
            var topology = Path.Combine(kernel.DataFolder, "topology.xml");
            File.WriteAllText(topology, File.ReadAllText(topology).Replace("ids=\"\"", "ids=\"None\""));  // no plugin on the node
            kernel.Installed.Add("Np6Integrator");
            kernel.Installed.AddRange(installed);
            return kernel;
        }

        private static PluginKernel Started(PluginKernel kernel)
        {
            kernel.Start();
            kernel.WaitForLog("Plugin ZaldeVio.Plugin.Np6Integrator.dll started!");
            return kernel;
        }

        // NP6 as 152 finds it: its bin folder (the stand-in's stubs/NP6/bin, with UpdtMainCore.dll and npApp.exe) in
        // -DNp6BinPath and NP6's store-db.xml in the data folder, with the given Store.wide sections (no start file: no pos-db).
        private static PluginKernel Np6(string storeWideSections, params string[] installed)
        {
            var kernel = Kernel(installed);
            kernel.Properties["Np6BinPath"] = Path.Combine(PluginKernel.Checkout, "stubs", "NP6", "bin");
            kernel.Properties["Np6Integrator.UpdtMain"] = "-I NP6";
            var storeDb = XElement.Load(Path.Combine(kernel.DataFolder, "store-db.xml"));
            storeDb.Element("StoreDB").Add(XElement.Parse("<Configuration type=\"Store.wide\">" + storeWideSections + "</Configuration>"));
            storeDb.Save(Path.Combine(kernel.DataFolder, "store-db.xml"));
            return Started(kernel);
        }
    }
}
