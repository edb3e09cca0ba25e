using System;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    public class ConfiguratorTests
    {
        private static PluginKernel Start(params string[] files)
        {
            var kernel = new PluginKernel("Configurator").Configure("Sample", "Greeting", "hello").Configure("Other", "Size", "1");
            // An infrastructure plugin runs once per instance, outside the node's plugin sets.
            var topology = Path.Combine(kernel.DataFolder, "topology.xml");
            File.WriteAllText(topology, File.ReadAllText(topology).Replace("ids=\"Configurator\"", "ids=\"None\""));
            var folder = Directory.CreateDirectory(Path.Combine(kernel.DataFolder, "SharpConfig")).FullName;
            for (var i = 0; i < files.Length; i++) File.WriteAllText(Path.Combine(folder, (char)('a' + i) + ".sharp.config"), files[i]);
            return kernel.Start();
        }

        private static string Value(PluginKernel kernel, string section, string parameter) =>
            kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>().ReadSection(section).Get(parameter).ValueString;

        private static bool WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        private const string SampleBonjour = "<Configuration><Section name=\"Sample\"><Parameter name=\"greeting\" value=\"bonjour\" /></Section></Configuration>";

        [Fact]
        public void A_dropped_config_file_sets_its_section_and_its_removal_resets_it()
        {
            using (var kernel = Start())
            {
                var file = Path.Combine(kernel.DataFolder, "SharpConfig", "shop.sharp.config");
                File.WriteAllText(file, SampleBonjour);
                Assert.True(WaitFor(() => Value(kernel, "Sample", "Greeting") == "bonjour"), kernel.Log);

                Thread.Sleep(1000); // the file's checksum is stored just after its sections are applied
                File.Delete(file);
                Assert.True(WaitFor(() => Value(kernel, "Sample", "Greeting") == null), kernel.Log);
            }
        }

        [Fact]
        public void A_file_written_while_its_writer_still_holds_it_is_applied_once_the_writer_closes_it()
        {
            using (var kernel = Start())
            {
                using (var writer = File.Open(Path.Combine(kernel.DataFolder, "SharpConfig", "shop.sharp.config"), FileMode.CreateNew, FileAccess.Write, FileShare.None))
                {
                    var bytes = Encoding.UTF8.GetBytes(SampleBonjour);
                    writer.Write(bytes, 0, bytes.Length);
                    writer.Flush();
                    Thread.Sleep(3000);
                }
                Assert.True(WaitFor(() => Value(kernel, "Sample", "Greeting") == "bonjour"), kernel.Log);
            }
        }

        [Fact]
        public void A_broken_file_is_logged_and_changes_nothing()
        {
            using (var kernel = Start("<Configuration><Section name=\"Sample\">"))
            {
                Assert.Equal("hello", Value(kernel, "Sample", "Greeting"));
                kernel.AssertLogged("has failed while being imported");
            }
        }
    }
}
