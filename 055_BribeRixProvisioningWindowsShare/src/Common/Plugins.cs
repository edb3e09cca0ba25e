using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Shared.Common
{
    /// <summary>
    /// Finds the plugins: every IPlugin class in the DLLs of a folder whose user interface runs
    /// on the asked platform.
    /// </summary>
    public static class Plugins
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static Result<List<IPlugin>> LoadAllPlugins(string directory, PlatformType platform)
        {
            try
            {
                var plugins = new List<IPlugin>();
                if (!Directory.Exists(directory))
                {
                    return new Result<List<IPlugin>> { Success = false, ErrorMessage = string.Format("Plugin folder {0} could not be found.", directory), Data = plugins };
                }

                foreach (var file in Directory.GetFiles(directory, "*.dll").OrderBy(f => f))
                {
                    try
                    {
                        var assembly = Assembly.LoadFrom(file);
                        foreach (var type in assembly.GetTypes().Where(t => typeof(IPlugin).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
                        {
                            var plugin = (IPlugin)Activator.CreateInstance(type);
                            if ((plugin.GetUserInterfacePlatformType() & platform) != 0)
                            {
                                plugins.Add(plugin);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.ErrorFormat("Exception loading plugin assembly {0}: {1}", file, ex);
                    }
                }

                return new Result<List<IPlugin>> { Success = true, ErrorMessage = string.Empty, Data = plugins };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception loading plugins: {0}", ex);
                return new Result<List<IPlugin>> { Success = false, ErrorMessage = "Error loading plugins. See log for details.", Data = new List<IPlugin>() };
            }
        }
    }
}
