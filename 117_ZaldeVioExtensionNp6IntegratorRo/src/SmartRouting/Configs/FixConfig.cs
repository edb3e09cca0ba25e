/*
 * Picks out the queue services that start on load and whose QueueService node type is
 * SmartRoutingArea.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
    public class FixConfig
    {
        /// <summary>
        /// Imports Instance.
        /// </summary>
        [Import]
        public INp6IntegratorPlugin Instance { get; set; }

        public void FixProductionInfo()
        {
            // The query is lazy and runs only when the foreach enumerates it. Both filters use
            // exact, case-sensitive Equals, so "True" or a differently cased node type is not
            // matched.
            var productionInfoQueues = Instance.GetServices("QUE")
                    .Where(queue => Instance.GetServiceAttributes(queue, "startonload", "false").Equals("true"))
                    .Select(queue => new { queue, nodeType = Instance.GetServiceConfigurationParam(queue, "QueueService", "nodeType", string.Empty) })       // Gets the service Node Type config
                    .Where(p => p.nodeType.Equals("SmartRoutingArea"));             // Filters for Smart Routing area queues

            foreach (var queue in productionInfoQueues.Select(p => p.queue))
            {
                return;
            }
        }
    }
}
