using System.Collections.Generic;
using System.Resources;

namespace Alridex.Resource
{
    /// <summary>
    /// The resource managers of the board by name; MainWindow registers its schedule-backed
    /// OrbResourceManager as "ORBResources".
    /// </summary>
    public class ResourceManagerServiceOrb
    {
        private readonly Dictionary<string, ResourceManager> _managers = new Dictionary<string, ResourceManager>();

        public void RegisterManager(string name, ResourceManager manager)
        {
            _managers[name] = manager;
        }
    }

    /// <summary>
    /// Holds the board's resource manager service for the whole process.
    /// </summary>
    public static class ResourceHelperOrb
    {
        public static ResourceManagerServiceOrb _resourceManagerServiceOrb;
    }
}
