using System.IO;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.PosContracts.ProductOutage;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // 152 Np6Integrator with the extensions laid out beside it, on the NP6 stand-in (stubs/NP6): each extension whose
    // plugin is installed adds that plugin on the topology.
    public class Np6IntegratorExtensionsTests
    {
        private static PluginKernel Np6Integrator(string inTopology, params string[] installed)
        {
            // 152 is an infrastructure plugin: the kernel loads it once installed (in the topology too, it would run twice);
            // the test topology names another plugin (an empty plugin set would load every installed one).
            var kernel = new PluginKernel(inTopology);
            kernel.Installed.Add("Np6Integrator");
            kernel.Installed.AddRange(installed);
            kernel.Properties["Np6BinPath"] = Path.Combine(PluginKernel.Checkout, "stubs", "NP6", "bin");
            return kernel;
        }

        private static bool Started(PluginKernel kernel, string plugin)
        {
            for (var i = 0; i < 150 && !kernel.Log.Contains("Plugin ZaldeVio.Plugin." + plugin + ".dll started!"); i++)
                Thread.Sleep(200);
            return kernel.Log.Contains("Plugin ZaldeVio.Plugin." + plugin + ".dll started!");
        }

        [Fact]
        public void Without_NP6_services_ProductOutage_and_USUtilities_are_added_StationMapper_is_not_and_an_extension_without_its_plugin_is_skipped()
        {
            using (var kernel = Np6Integrator("StationMapper", "ProductOutage", "USUtilities").Start())
            {
                Assert.True(Started(kernel, "ProductOutage"), kernel.Log);
                Assert.Equal(new[] { 1001 }, kernel.Channel<IProductOutage>().GetOutageProducts());
                Assert.True(Started(kernel, "USUtilities"), kernel.Log);
                Assert.Contains("Extension BiometricsPOSExtension will not be started because it depends on the following plug-ins to be installed: [BiometricsPOS]", kernel.Log);
                Assert.Contains("Could not find any service of type 'PST' configured to be started.Station Mapper will not start.", kernel.Log);
            }
        }

        [Fact]
        public void With_POS_and_PST_services_started_on_load_Workflows_Reports_and_StationMapper_are_added_and_configured()
        {
            var kernel = Np6Integrator("ProductOutage", "Workflows", "Reports", "StationMapper");
            // NP6's start file names the pos-db that NP6 runs with; 152 copies it to zaldevio_pos-db.xml and reads the services.
            File.WriteAllText(Path.Combine(kernel.DataFolder, "pos-db.xml"), "<PosDB><Services>" +
                "<Service type=\"POS\" name=\"0001\" startonload=\"true\" /><Service type=\"PST\" name=\"0001\" startonload=\"true\" />" +
                "<Service type=\"POS\" name=\"0002\" startonload=\"false\" /></Services></PosDB>");
            var startFile = Path.Combine(kernel.Folder, "start.np6");
            File.WriteAllText(startFile, kernel.DataFolder + "|npapp.exe " + Path.Combine(kernel.DataFolder, "pos-db.xml") + " -x -y\n");
            kernel.Properties["Np6Integrator.UpdtMain"] = "-I NP6 -F " + startFile;
            // 152 then writes NP6's new start file to <Np6BinPath>\..\bat\ (Windows path): a copy of the stand-in's bin with that folder.
            var bin = kernel.Properties["Np6BinPath"] = Path.Combine(kernel.Folder, "bin");
            Directory.CreateDirectory(Path.Combine(bin, @"..\bat\"));
            foreach (var file in new[] { "UpdtMainCore.dll", "npApp.exe" })
                File.Copy(Path.Combine(PluginKernel.Checkout, "stubs", "NP6", "bin", file), Path.Combine(bin, file));
            using (kernel.Start())
            {
                Assert.True(Started(kernel, "Reports"), kernel.Log);
                Assert.True(Started(kernel, "Workflows"), kernel.Log);
                var workflows = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>().ReadNodeSection("Workflows", "POS0001");
                Assert.Equal(kernel.Port.ToString(), workflows.Get("WorkflowHttpPort").ValueString);
                Assert.Equal("POS0001", workflows.Get("WorkflowHttpPrefix").ValueString);
                Assert.DoesNotContain("POS0002", kernel.Log);
                // Added on the topology (166 itself did not start here: it was unloaded after "prepared", cause left to 166).
                Assert.Contains("Found service named as 'PST0001' configured to be started.Adding Station Mapper on topology.", kernel.Log);
                Assert.Contains("Creating plugin: ZaldeVio.Plugin.StationMapper.dll", kernel.Log);
            }
        }
    }
}
