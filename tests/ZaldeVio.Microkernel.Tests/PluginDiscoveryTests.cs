using System;
using System.IO;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Plugins;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class PluginDiscoveryTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "mk-plugins-" + Guid.NewGuid().ToString("N"));

        public PluginDiscoveryTests()
        {
            var assembly = typeof(AlphaPlugin).Assembly.Location;
            // One plugin per folder: the ZaldeVio.Plugin* file is tried before others that also hold a plugin.
            Copy(assembly, "a", "Aaa.dll");
            Copy(assembly, "a", "ZaldeVio.Plugin.Alpha.dll");
            Copy(assembly, Path.Combine("nested", "b"), "ZaldeVio.Plugin.Beta.dll");
            Directory.CreateDirectory(Path.Combine(_root, "empty"));
        }

        public void Dispose()
        {
            try { Directory.Delete(_root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        private void Copy(string file, string folder, string name)
        {
            var directory = Path.Combine(_root, folder);
            Directory.CreateDirectory(directory);
            File.Copy(file, Path.Combine(directory, name));
        }

        [Fact]
        public void Plugins_are_found_one_per_folder_named_from_their_file_and_refused_without_keys()
        {
            // No *.keys file is in the working folder, so the keychain authorizes nothing.
            Assert.Empty(Directory.GetFiles(".", "*.keys"));
            var container = Kernel.Compose(typeof(PluginsFinder), typeof(Keychain), typeof(SystemProperties));
            container.GetExportedValue<ISystemProperties>().SetMany(DefaultSystemProperties.DefaultProperties);

            var descriptors = container.GetExportedValue<IPluginsFinder>().FindPlugins(_root).OrderBy(d => d.ShortName).ToArray();

            Assert.Equal(new[] { "Alpha", "Beta" }, descriptors.Select(d => d.ShortName));
            Assert.Equal(typeof(AlphaPlugin).FullName, descriptors[0].PluginTypeFullName);
            Assert.All(descriptors, d => Assert.False(d.IsAuthorized));

            var manager = new PluginsManager();
            manager.RegisterPlugin(descriptors[0], new PluginContext(new Instance("store1")));
            Assert.Empty(manager.PluginInstances);
        }
    }
}
