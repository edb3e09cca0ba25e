/*
 * Plugin entry point the host queries for each part of the security feature: the editor control,
 * an XML serializer bound to Xml.Security, the PowerShell scripter, and a PowerShell provisioner
 * parameterized by that scripter. Those four factory methods create a new instance on every call.
 * The remaining methods return fixed metadata, except version and assembly name, which are read
 * from the executing assembly.
 */
using System.Diagnostics;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.Security.Controls;
using BribeRix.Provisioning.Windows.Plugins.Security.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Serializer;

namespace BribeRix.Provisioning.Windows.Plugins.Security
{
    public class SecurityPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Security.Controls.Security();
        }

        public ISerializer GetSerializer()
        {
            return new Serializer(typeof(Xml.Security));
        }

        public IScripter GetScripter()
        {
            return new SecurityScripter();
        }

        public IProvisioner GetProvisioner()
        {
            // The provisioner is built from the same SecurityScripter type that GetScripter
            // returns.
            return new PowerShellProvisioner<SecurityScripter>();
        }

        public PlatformType GetUserInterfacePlatformType()
        {
            return PlatformType.Windows;
        }

        public PlatformType GetTargetPlatformType()
        {
            // The editor runs on Windows, while the generated script is aimed at the UWP target
            // platform.
            return PlatformType.UWP;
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
            return "\xF023";
        }

        public string GetDisplayName()
        {
            return "Security";
        }

        public string GetDescription()
        {
            return "Enable/disable remote access.";
        }

        public string GetVersion()
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            // This reads the file version resource of the assembly file on disk, not the assembly
            // version, and needs a real file Location.
            var fvi = FileVersionInfo.GetVersionInfo(currentAssembly.Location);
            return fvi.FileVersion;
        }

        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public dynamic CreateEmptyProfile()
        {
            var emptyProfile = new Xml.Security();
            // Path is the assembly's simple name plus ".dll"; for an assembly named Foo it becomes
            // "Foo.dll".
            emptyProfile.Path = GetAssemblyName() + ".dll";
            return emptyProfile;
        }
    }
}
