using BribeRix.Provisioning.Windows.Shared.Util;
using System.Linq;

namespace BribeRix.Provisioning.Windows.UI.Common
{
    /// <summary>
    /// Utility class for working with the plugins
    /// </summary>
    public static class PluginUtility
    {
        /// <summary>
        /// Local plugin path
        /// </summary>
        public static readonly string LocalPluginPath = string.Concat(CurrentWorkingDirectoryUtility.GetWorkingDirectory(), @"\Plugins");
    }
}
