/*
 * Builds a plugin database name as "node.plugin" when the node name is non-blank, for example
 * "N1.Orders", and otherwise uses the short name alone, including when the context is null.
 */
using ZaldeVio.Framework.Extensions;

namespace ZaldeVio.Framework.Persistence
{
    public static class PluginPersistenceConventions
    {
        public static string PluginDatabaseName(PluginDescriptor pluginDescriptor, IPluginContext pluginContext)
        {
            var nodeName = pluginContext?.NodeName;
            return PluginDatabaseName(pluginDescriptor.ShortName, nodeName);
        }

        public static string PluginDatabaseName(string pluginShortName, string nodeName)
        {
            return !string.IsNullOrWhiteSpace(nodeName)
                ? "{0}.{1}".Fmt(nodeName, pluginShortName)
                : pluginShortName;
        }
    }
}
