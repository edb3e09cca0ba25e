/*
 * Registers the legacy staging option with the provisioning host. It hands out a Windows editor,
 * an XML serializer bound to the Xml.LegacyStaging profile type, a PowerShell scripter, and a
 * provisioner built on that same scripter type. Both platform queries answer Windows, and
 * scripting and provisioning are always enabled. The version and name come from the running
 * assembly, and the name also seeds the Path of every new empty profile.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.LegacyStaging.Controls;
using BribeRix.Provisioning.Windows.Plugins.LegacyStaging.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Serializer;

namespace BribeRix.Provisioning.Windows.Plugins.LegacyStaging
{
    public class LegacyStagingPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.LegacyStaging();
        }

        public ISerializer GetSerializer()
        {
            // The serializer is tied to the profile type, so it handles the same objects that the
            // editor and scripter work on.
            return new Serializer(typeof(Xml.LegacyStaging));
        }

        public IScripter GetScripter()
        {
            return new LegacyStagingScripter();
        }

        public IProvisioner GetProvisioner()
        {
            // The generic argument makes provisioning reuse LegacyStagingScripter, so both paths
            // generate the same script.
            return new PowerShellProvisioner<LegacyStagingScripter>();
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
            return "\uf00a";
        }

        public string GetDisplayName()
        {
            return "Legacy Staging";
        }

        public string GetDescription()
        {
            return "Install from Legacy Staging CPY files";
        }

        public string GetVersion()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Reads the file version stamped on the assembly file on disk, located through its
            // Location, rather than the assembly version.
            var versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            return versionInfo.FileVersion;
        }

        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public object CreateEmptyProfile()
        {
            var profile = new Xml.LegacyStaging();
            // For an assembly named X this gives "X.dll". The enable flag stays false, so a fresh
            // profile scripts the disabled branch.
            profile.Path = $"{this.GetAssemblyName()}.dll";

            return profile;
        }
    }
}
