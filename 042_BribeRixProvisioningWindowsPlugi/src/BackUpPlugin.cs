/*
 * Registers the backup plugin with the provisioning host. It hands out an editor control, an XML
 * serializer bound to the Xml.BackUp profile type, a PowerShell scripter, and a PowerShell
 * provisioner that takes that same scripter as its type argument. It also supplies display
 * metadata, and both its user interface and target platform are Windows. CreateEmptyProfile seeds
 * a new profile with this assembly's DLL file name.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;

using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Plugins.BackUp.Controls;
using BribeRix.Provisioning.Windows.Plugins.BackUp.Xml;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.BackUp
{
    public class BackUpPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.BackUp();
        }

        public ISerializer GetSerializer()
        {
            // The serializer is built for Xml.BackUp, so profiles are read and written through
            // that class's XmlRoot and XmlElement mappings.
            return new Serializer(typeof(Xml.BackUp));
        }

        public IScripter GetScripter()
        {
            return new BackUpScripter();
        }

        public IProvisioner GetProvisioner()
        {
            // BackUpScripter is passed as the type argument, which ties provisioning to the same
            // script generator that GetScripter returns.
            return new PowerShellProvisioner<BackUpScripter>();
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
            return char.ConvertFromUtf32(61705);
        }

        public string GetDisplayName()
        {
            return "BackUp";
        }

        public string GetDescription()
        {
            return "Schedule backUp.";
        }

        public string GetVersion()
        {
            Assembly assem = Assembly.GetExecutingAssembly();
            // The value comes from the file version resource of the loaded assembly's file on
            // disk, not from its assembly version.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assem.Location);
            return fileVersionInfo.FileVersion;
        }

        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        public object CreateEmptyProfile()
        {
            Xml.BackUp backUp = new Xml.BackUp();
            // The profile's Path is the assembly name plus ".dll". For example, an assembly named
            // X gives "X.dll".
            backUp.Path = GetAssemblyName() + ".dll";
            return backUp;
        }      
    }
}
