/*
 * Registers the Applications plugin with the host through IPlugin. It hands out the editor
 * control, a serializer bound to the Xml.Applications type, the scripter, and a PowerShell
 * provisioner built around the same scripter type. Both the user interface and the target are
 * Windows, and the plugin reports that it can script and provision. Its version and name are read
 * from the running assembly.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.Applications.Controls;
using BribeRix.Provisioning.Windows.Plugins.Applications.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;

namespace BribeRix.Provisioning.Windows.Plugins.Applications
{
    public class ApplicationsPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.Applications();
        }

        public ISerializer GetSerializer()
        {
            return new ApplicationsSerializer(typeof(Xml.Applications));
        }

        public IScripter GetScripter()
        {
            return new ApplicationsScripter();
        }

        public IProvisioner GetProvisioner()
        {
            return new PowerShellProvisioner<ApplicationsScripter>();
        }

        public PlatformType GetUserInterfacePlatformType()
        {
            return PlatformType.Windows;
        }

        public PlatformType GetTargetPlatformType()
        {
            return PlatformType.Windows;
        }

        public bool CanScript()
        {
            return true;
        }

        public bool CanProvision()
        {
            return true;
        }

        public string GetIcon()
        {
            // The icon is a single character made from a numeric code point rather than an image
            // path.
            return ((char)61450).ToString();
        }

        public string GetDisplayName()
        {
            return "Applications";
        }

        public string GetDescription()
        {
            return "Install applications.";
        }

        public string GetVersion()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The version comes from the file version resource of the assembly file at its
            // Location, not from the assembly version attribute, so the two can differ.
            var fileversion = FileVersionInfo.GetVersionInfo(assembly.Location);
            
            return fileversion.FileVersion;
        }

        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public object CreateEmptyProfile()
        {
            // A new profile stores the plugin's own DLL file name, which is the assembly name plus
            // ".dll", in Path.
            return new Xml.Applications()
            {
                Path = GetAssemblyName() + ".dll"
            };
        }
    }
}
