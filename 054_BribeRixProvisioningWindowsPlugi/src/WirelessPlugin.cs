/*
 * Entry point through which the host obtains the wireless plugin's parts. Each factory method
 * returns a new instance: the editor control, the XML serializer, the PowerShell script generator,
 * or a PowerShell provisioner typed on that generator. The remaining methods return fixed
 * metadata: Windows for both UI and target, and support for both scripting and provisioning.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Scripting;

namespace BribeRix.Provisioning.Windows.Plugins.Wireless
{
    public class WirelessPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.Wireless();
        }

        public ISerializer GetSerializer()
        {
            return new WirelessSerializer();
        }

        public IScripter GetScripter()
        {
            return new WirelessScripter();
        }

        public IProvisioner GetProvisioner()
        {
            // The provisioner is generic over WirelessScripter, tying provisioning to the same
            // script generator this plugin exposes.
            return new PowerShellProvisioner<WirelessScripter>();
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
            // The icon is returned as a one-character string built from a code point, not as an
            // image path.
            return Char.ConvertFromUtf32(0xf1eb);
        }

        public string GetDisplayName()
        {
            return "Wireless";
        }

        public string GetDescription()
        {
            return "Connect to wireless networks.";
        }

        /// <summary>
        /// Gets the wireless provisioning plugin version.
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            var localAssembly = Assembly.GetExecutingAssembly();
            // Reads the Win32 file version resource of the loaded DLL on disk, which can differ
            // from the assembly version.
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(localAssembly.Location);

            return fileVersionInfo.FileVersion;
        }

        /// <summary>
        /// Gets the assembly name for the Wireless plugin.
        /// </summary>
        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public object CreateEmptyProfile()
        {
            // A new profile records the owning plugin DLL as assembly name plus ".dll". All other
            // settings keep their defaults, so ConnectToWireless starts false.
            return new Xml.Wireless
            {
                Path = this.GetAssemblyName() + ".dll"
            };
        }
    }
}
