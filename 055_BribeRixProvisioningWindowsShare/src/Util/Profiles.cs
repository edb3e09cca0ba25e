using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>A loaded profile: its plugins in run order and its shared section.</summary>
    public class ProfileLoadResult
    {
        public List<PluginViewModel> Plugins { get; set; }

        public Portable.Core.Xml.Shared SharedData { get; set; }
    }

    /// <summary>
    /// Reads and writes profile files: a "profile" root holding the "shared" section and one
    /// section per plugin, each written by its plugin's serializer and naming the plugin DLL in
    /// its path attribute.
    /// </summary>
    public static class Profiles
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static Result<ProfileLoadResult> LoadProfile(string filename, IEnumerable<IPlugin> availablePlugins)
        {
            try
            {
                var document = XDocument.Load(filename);
                var shared = SharedXmlUtility.LoadSharedInformation(document);
                if (!shared.Success)
                {
                    return new Result<ProfileLoadResult> { Success = false, ErrorMessage = shared.ErrorMessage };
                }

                shared.Data.Filename = filename;
                var plugins = new List<PluginViewModel>();
                foreach (var section in document.Root.Elements().Where(e => e.Name != "shared"))
                {
                    var path = (string)section.Attribute("path");
                    var plugin = availablePlugins.FirstOrDefault(p => string.Equals(p.GetAssemblyName() + ".dll", path, StringComparison.OrdinalIgnoreCase));
                    if (plugin == null)
                    {
                        return new Result<ProfileLoadResult> { Success = false, ErrorMessage = string.Format("The profile needs the plugin '{0}', which is not installed.", path) };
                    }

                    var profile = plugin.GetSerializer().Deserialize(section.ToString());
                    if (!profile.Success)
                    {
                        return new Result<ProfileLoadResult> { Success = false, ErrorMessage = profile.ErrorMessage };
                    }

                    plugins.Add(new PluginViewModel(plugin, profile.Data, shared.Data));
                }

                return new Result<ProfileLoadResult>
                {
                    Success = true,
                    ErrorMessage = string.Empty,
                    Data = new ProfileLoadResult { Plugins = plugins.OrderBy(p => p.Position).ToList(), SharedData = shared.Data }
                };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception loading profile {0}: {1}", filename, ex);
                return new Result<ProfileLoadResult> { Success = false, ErrorMessage = "Error loading the profile. See log for details." };
            }
        }

        public static Result SaveProfile(string filename, IEnumerable<PluginViewModel> plugins, Portable.Core.Xml.Shared shared)
        {
            try
            {
                var document = new XDocument(new XElement("profile"));
                foreach (var plugin in plugins)
                {
                    var section = plugin.Plugin.GetSerializer().Serialize(plugin.Profile);
                    if (!section.Success)
                    {
                        return section;
                    }

                    document.Root.Add(XElement.Parse(section.Data));
                }

                var sharedResult = SharedXmlUtility.SaveSharedInformation(document, shared);
                if (!sharedResult.Success)
                {
                    return sharedResult;
                }

                document.Save(filename);
                return new Result { Success = true, ErrorMessage = string.Empty };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception saving profile {0}: {1}", filename, ex);
                return new Result { Success = false, ErrorMessage = "Error saving the profile. See log for details." };
            }
        }
    }
}
