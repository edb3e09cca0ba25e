/*
 * Starts, stops and restarts plugins by Guid or by short name with optional node and logical name,
 * quarantines them by Guid, and requests more time.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System;

    public interface IPluginController
    {
        void Start(Guid pluginId);

        /// <summary>
        /// On the name overloads wait defaults to true; the Guid overloads take no wait flag.
        /// </summary>
        void Start(string pluginShortName, string nodeName = null, string logicalName = null,
            bool wait = true);

        void Stop(Guid pluginId);

        void Stop(string pluginShortName, string nodeName = null, string logicalName = null,
            bool wait = true);

        void Restart(Guid pluginId);

        void Restart(string pluginShortName, string nodeName = null, string logicalName = null,
            bool wait = true);

        void MoveToQuarantine(Guid pluginId);

        void RemoveFromQuarantine(Guid pluginId);

        void RequestAdditionalTime();
    }
}
