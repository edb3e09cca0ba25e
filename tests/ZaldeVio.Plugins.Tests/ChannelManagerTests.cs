using Xunit;
using ZaldeVio.Contracts.FileSync;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Plugins.Tests
{
    public class ChannelManagerTests
    {
        [Fact]
        public void A_service_answers_through_its_channel_manager_after_topology_changes_replaced_its_channel()
        {
            using (var kernel = PluginKernel.Start("FileSync", "USUtilities"))
            {
                // FileSync runs twice (instance-wide and on the node), so each topology change moves the manager's channel
                // from one to the other, as a plugin's proxy of the sample topology does.
                var container = kernel.Microkernel.CompositionContainer;
                var manager = container.GetExportedValue<EasefullyUpdatableChannelManagerFactory>().CreateNew<IFileSync>(new ServiceRoutingFilter());
                var fileSync = container.GetExportedValue<IServiceProxyFactory>().GetServiceClientProxy(manager);
                fileSync.WatchFile("sync.txt");

                // Topology changes as the kernel makes them when it restarts a plugin: its service host closed, then opened.
                var plugins = container.GetExportedValue<IPluginsManager>();
                for (var i = 0; i < 2; i++)
                {
                    plugins.UnloadSome(p => p.Descriptor.ShortName == "USUtilities");
                    plugins.StartSome(p => p.Descriptor.ShortName == "USUtilities");
                }

                fileSync.WatchFile("sync.txt");
                Assert.DoesNotContain("Could not open the service host", kernel.Log);
            }
        }
    }
}
