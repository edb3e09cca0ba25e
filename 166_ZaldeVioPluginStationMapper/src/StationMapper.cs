/*
 * Plugin entry point. When the plugin loads, it starts watching the endpoint and topology files,
 * builds the endpoint table and then opens the web host. When the plugin stops, it unsubscribes
 * the endpoint finder from topology changes.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Contracts.FileSync;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.StationMapper.Services;

namespace ZaldeVio.Plugin.StationMapper
{
    public class StationMapper : PluginBase
    {
        [Import]
        public IWebHostService WebHostService { get; set; }

        [Import]
        public IEndpointFinder EndpointFinder { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        [Import]
        public IFileSync FileSync { get; set; }

        public override void OnLoad()
        {
            // File watching and the endpoint load come before Open, so the endpoint table is
            // filled before the web host starts serving requests.
            FileSync.WatchFiles("endpoints.xml", "topology.xml");
            EndpointFinder.Load();
            WebHostService.Open();
        }

        /// <summary>
        /// Only the endpoint finder is released here. This stops further topology-driven updates
        /// and notifications.
        /// </summary>
        public override void OnStop()
        {
            EndpointFinder.Dispose();
        }
    }
}
