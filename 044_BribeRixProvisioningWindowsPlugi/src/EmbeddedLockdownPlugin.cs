/*
 * Connects the lockdown feature to the host. The getters for the editor control, the profile
 * serializer, the scripter and a PowerShell provisioner build a new object on every call. The
 * other getters report fixed metadata. Version and assembly name are read from the running
 * assembly, and CreateEmptyProfile uses that name to point a new profile at this plugin's DLL.
 */
using System.Diagnostics;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Xml;
using BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Controls;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Serializer;

namespace BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown
{
    public class EmbeddedLockdownPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
           return new BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Controls.EmbeddedLockdown();
        }

        public ISerializer GetSerializer()
        {
            // Both the Xml profile class and the editor control are named EmbeddedLockdown, so the
            // full name makes the serializer get the profile type.
            return new Shared.Serializer.Serializer(typeof(BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Xml.EmbeddedLockdown));
        }

        public IScripter GetScripter()
        {
            return new EmbeddedLockdownScripter();
        }

        public IProvisioner GetProvisioner()
        {
           // The provisioner is parameterised by EmbeddedLockdownScripter, the same class
           // GetScripter returns.
           return new PowerShellProvisioner<EmbeddedLockdownScripter>();
        }

        public PlatformType GetUserInterfacePlatformType()
        {
            // Both platform getters return All, so neither the editor nor the target is limited to
            // one platform.
            return PlatformType.All;
        }

        public PlatformType GetTargetPlatformType()
        {
            return PlatformType.All;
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
            // The code point is below 0x10000, so ConvertFromUtf32 returns a one-character string.
            return char.ConvertFromUtf32(0xf1de);  
        }

        public string GetDisplayName()
        {
            return "Lockdown";
        }

        public string GetDescription()
        {
            return "Disable various Windows features.";
        }

        public string GetVersion()
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            // FileVersion comes from the DLL's version resource, which can differ from the
            // assembly version GetName reports.
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);

            return fileVersionInfo.FileVersion;
        }

        public string GetAssemblyName()
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var assemblyName = executingAssembly.GetName();

            return assemblyName.Name;
        }

        public object CreateEmptyProfile()
        {
           var plugin = new BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Xml.EmbeddedLockdown();
           // The path is the assembly's simple name plus ".dll". For example, an assembly named X
           // gives X.dll.
           plugin.Path = GetAssemblyName() + ".dll";

            return plugin;
        }
    }
}
