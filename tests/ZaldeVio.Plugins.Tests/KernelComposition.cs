using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// The PluginsFinder, asked again (at most three times more) while it finds fewer plugins than the folder has
    /// plugin folders: under Mono 6.8 its discovery AppDomain now and then fails to load a plugin that loads at the
    /// next try ("Invalid Image", "Recursive type definition detected", a path not found), and the kernel then
    /// runs without it.
    /// </summary>
    internal sealed class RetryingPluginsFinder : IPluginsFinder
    {
        private readonly PluginsFinder _finder = new PluginsFinder();

        public IEnumerable<PluginDescriptor> FindPlugins(string folder)
        {
            var expected = Directory.Exists(folder) ? Directory.GetDirectories(folder).Length : 0;
            var found = _finder.FindPlugins(folder).ToList();
            for (var i = 0; i < 3 && found.Count < expected; i++) found = _finder.FindPlugins(folder).ToList();
            return found;
        }
    }
}
