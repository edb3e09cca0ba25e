/*
 * Entry point the host uses to discover the Users plugin. It reports fixed metadata: the name, the
 * description, an icon string, Windows as both the UI platform and the target platform, and
 * support for both scripting and provisioning. Each call creates a fresh editor, serializer,
 * scripter or provisioner. The version and assembly name are read from the executing assembly at
 * run time, and CreateEmptyProfile uses that name to build the profile's Path.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.User.Controls;

namespace BribeRix.Provisioning.Windows.Plugins.User
{   
    public class UserPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.Users();
        }
        
        public ISerializer GetSerializer()
        {
            // The serializer is bound to Xml.Users, the same type that the editor, scripter and
            // provisioner cast profiles to.
            return new UserSerializer(typeof(Xml.Users));
        }
        
        public IScripter GetScripter()
        {
            return new UserScripter();
        }

        public IProvisioner GetProvisioner()
        {
            return new UserProvisioner();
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
            return "\xF007";
        }

        public string GetDisplayName()
        {
            return "Users";
        }

        public string GetDescription()
        {
            return "Create new users.";
        }

        public string GetVersion()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // FileVersion comes from the version resource of the file at the assembly's on-disk
            // location, so it can differ from the assembly version.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);

            return fileVersionInfo.FileVersion;
        }

        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public object CreateEmptyProfile()
        {
            // If the assembly name were X, the new empty profile's Path would be "X.dll".
            return new Xml.Users() { Path = this.GetAssemblyName() + ".dll" };
        }
    }
}
