/*
 * Parses a POD type name, returning null and logging at debug level when PodTypeExtension.FromName
 * does not know it.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework.Logging;

    [Export(typeof(IPodTypeHelper))]
    public class PodTypeHelper : IPodTypeHelper
    {
        [Import]
        public ILogger Logger { get; set; }

        public PodTypeHelper()
        {
            // No-op logger until an ILogger is imported, so parsing works without one.
            Logger = EmptyLogger.Instance;
        }

        public PodType? ParsePodType(string s)
        {
            try
            {
                return PodTypeExtension.FromName(s);
            }
            catch (KeyNotFoundException)
            {
                Logger.WriteDebug("Ignoring invalid POD type in PodBlackList configuration: " + s);
                return null;
            }
        }
    }
}
