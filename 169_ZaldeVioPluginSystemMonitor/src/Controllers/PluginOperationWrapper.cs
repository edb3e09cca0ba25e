/*
 * Request body with a password and the GUID of the target plugin.
 */
using System;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class PluginOperationWrapper
    {
        public string Password { get; set; }
        public Guid PluginId { get; set; }
    }
}
