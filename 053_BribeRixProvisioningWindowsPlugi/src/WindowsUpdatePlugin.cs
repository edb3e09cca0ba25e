/*
 * Implements IPlugin for the Windows Update settings plugin. It gives the host factories for the
 * editor control, an XML serializer bound to the Xml.WindowsUpdate profile type, the PowerShell
 * scripter, and a PowerShell provisioner parameterized by that scripter, together with fixed
 * metadata. Each Get call builds a new instance. CreateEmptyProfile produces the profile object
 * that the editor and scripter then operate on.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Controls;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.WindowsUpdate
{
    public class WindowsUpdatePlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.WindowsUpdate();
        }

        public ISerializer GetSerializer()
        {
            return new Serializer(typeof(BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml.WindowsUpdate));
        }

        public IScripter GetScripter()
        {
            return new WindowsUpdateScripter();
        }

        public IProvisioner GetProvisioner()
        {
            return new PowerShellProvisioner<WindowsUpdateScripter>();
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

        public String GetIcon()
        {
            // The icon is a one-character string rather than a file path.
            return "\xF019";
        }

        public String GetDisplayName()
        {
            // The scripter compares this exact text against StoreControllerUtility.pluginCritical,
            // so renaming it here alone changes the criticality lookup.
            return "Windows update";
        }

        public String GetDescription()
        {
            return "Set up windows update settings."; 
        }

        public String GetVersion()
        {
            // Reads the file version resource of the assembly file on disk, not the assembly
            // identity version.
            Assembly asm = Assembly.GetExecutingAssembly();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(asm.Location);
            return fvi.FileVersion;
        }

        public String GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public Object CreateEmptyProfile()
        {
            Xml.WindowsUpdate windowsUpdate = new Xml.WindowsUpdate();
            // For an assembly named "Foo", Path becomes "Foo.dll".
            windowsUpdate.Path = GetAssemblyName() + ".dll"; //Setting the path with file name and extension.
            return windowsUpdate;
        }
    }
}
