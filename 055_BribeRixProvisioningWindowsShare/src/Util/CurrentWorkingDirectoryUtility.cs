/*
 * Returns the folder holding the executing assembly, which need not be the process's current
 * directory.
 */
using System.Reflection;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class CurrentWorkingDirectoryUtility
    {
        public static string GetWorkingDirectory()
        {
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
    }
}
