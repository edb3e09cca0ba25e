/*
 * Registers the virtual switches plugin. Each factory call returns a new editor, a serializer for
 * the switches XML type, a scripter, or a PowerShell provisioner built on that same scripter type.
 * Both the user interface and the target platform are Windows, and the plugin reports that it can
 * script and provision. Version and name come from the executing assembly, and the name also sets
 * the path of an empty profile.
 */
using System.Diagnostics;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Controls;
using BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Xml;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using VirtualSwitchXml = BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Xml.VirtualSwitches;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches
{
    public class VirtualSwitchesPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.VirtualSwitches();
        }

        public ISerializer GetSerializer()
        {
            return new Serializer(typeof(VirtualSwitchXml));
        }

        public IScripter GetScripter()
        {
            return new VirtualSwitchScripter();
        }

        public IProvisioner GetProvisioner()
        {
            return new PowerShellProvisioner<VirtualSwitchScripter>();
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
            // The code point is turned into a one-character string that is returned as the icon.
            var unicode = 0xF126;
            return char.ConvertFromUtf32(unicode);
        }

        public string GetDisplayName()
        {
            return "Virtual switches";
        }

        public string GetDescription()
        {
            return "Configure virtual switches.";
        }

        public string GetVersion()
        {
            var target = Assembly.GetExecutingAssembly();
            // Reads the file version resource of the loaded assembly's file, which can differ from
            // its assembly version.
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(target.Location);
            return fileVersion.FileVersion;
        }

        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public object CreateEmptyProfile()
        {
            // The path is the assembly name plus ".dll"; for example, an assembly named Sample
            // gives a Path of "Sample.dll".
            return new VirtualSwitchXml { Path = GetAssemblyName() + ".dll" };
        }
    }
}
