/*
 * Holds one settable password string and has no other behavior.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class EnvironmentOperationWrapper
    {
        public string Password { get; set; }
    }
}
