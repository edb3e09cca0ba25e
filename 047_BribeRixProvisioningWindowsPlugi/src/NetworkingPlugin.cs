/*
 * Registers the networking plugin with the host. It creates the editor control, a serializer for
 * the Networking profile type, the scripter and the provisioner. It reports Windows as both the
 * user interface and the target platform, with scripting and provisioning enabled, and supplies
 * display metadata and an empty starting profile.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using Xml = BribeRix.Provisioning.Windows.Plugins.Networking.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Networking
{
    public class NetworkingPlugin: IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.Networking();
        }

        public ISerializer GetSerializer()
        {
            return new Serializer(typeof(Xml.Networking));
        }

        public IScripter GetScripter()
        {
            return new NetworkingScripter();
        }

        public IProvisioner GetProvisioner()
        {
            return new NetworkingProvisioner();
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
            // Parses the hexadecimal text as a code point and returns the string for that single
            // character.
            return char.ConvertFromUtf32(Convert.ToInt32("F1EB", 16));  //F1EB
        }

        public string GetDisplayName()
        {
            return "Networking";
        }

        public string GetDescription()
        {
            return "Configure network adaptors.";
        }

        public string GetVersion()
        {
            var asm = Assembly.GetExecutingAssembly();
            // Reports the file version resource of the plugin assembly, read from its location on
            // disk, rather than the assembly version.
            var fvi = FileVersionInfo.GetVersionInfo(asm.Location);
            return fvi.FileVersion;
        }

        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public object CreateEmptyProfile()
        {
            // The new profile's Path names this plugin's assembly file; for example, an assembly
            // named Foo yields Foo.dll.
            return new Xml.Networking { Path = string.Format("{0}.dll", GetAssemblyName()) };
        }
    }
}
