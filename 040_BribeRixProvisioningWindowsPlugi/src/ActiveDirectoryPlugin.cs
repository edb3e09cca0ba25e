using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Controls;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Serializer;

namespace BribeRix.Provisioning.Windows.Plugins.ActiveDirectory
{
    /// <summary>
    /// Entry point the host uses to get this plugin's editor, serializer, scripter and provisioner.
    /// All of them work on the ActiveDirectoryWorkgroup profile type.
    /// </summary>
    public class ActiveDirectoryPlugin : IPlugin
    {
        /// <summary>
        ///     When a Modality plugin is loaded, this method is called to get its editor control. The editor control is loaded 
        ///     into the main form. From there, the user can edit the profile and save the profile.
        /// </summary>
        /// <returns>An editor instance</returns>
        public IEditor GetEditor()
        {
            return new Controls.ActiveDirectory();
        }

        /// <summary>
        ///     When a Modality plugin is loaded, this method is called to get its profile serializer. This is so 
        ///     discrete plugins can take responsibility for reading and writing their own profile files.
        /// </summary>
        /// <returns>A serializer</returns>
        public ISerializer GetSerializer()
        {
            // The serializer is bound to ActiveDirectoryWorkgroup, so profile files must use its
            // XML root and element names.
            return new Serializer(typeof(ActiveDirectoryWorkgroup));
        }

        /// <summary>
        ///     When a plugin is loaded, this method is called to get its scripter. The scripter is used 
        ///     to render plugin code so that it can be used as part of the master build script.
        /// </summary>
        /// <returns>A Scripter instance</returns>
        public IScripter GetScripter()
        {
            return new ActiveDirectoryScripter();
        }

        /// <summary>
        ///     When a plugin is loaded, this method is called to get its provisioner. This lets the plugin
        ///     write to the target machine.
        /// </summary>
        /// <returns>A Provisioner instance</returns>
        public IProvisioner GetProvisioner()
        {
            // The provisioner is generic over the scripter type, so provisioning runs the same
            // script lines that scripting produces.
            return new PowerShellProvisioner<ActiveDirectoryScripter>();
        }

        /// <summary>
        ///     Before the plugin can be used, Modality checks to see whether the plugin can 
        ///     run on the current system. If the PlatformType is Windows then the plugin is 
        ///     compatible. Only Windows plugins can be run on Windows machines; only Linux 
        ///     plugins can be run on Linux machines.
        /// </summary>
        public PlatformType GetUserInterfacePlatformType()
        {
            return PlatformType.Windows;
        }

        /// <summary>
        ///     Each plugin has a target platform that represents the platform to which 
        ///     it provisions.  Normal plugins will always return something other than 
        ///     NotSet.
        /// </summary>
        public PlatformType GetTargetPlatformType()
        {
            return PlatformType.Windows;
        }

        /// <summary>
        ///     Each plugin declares whether it can script or not. Most plugins can script.
        /// </summary>
        public bool CanScript()
        {
            return true;
        }

        /// <summary>
        ///     Each plugin declares whether it can provision or not. Most plugins can provision.
        /// </summary>
        public bool CanProvision()
        {
            return true;
        }

        /// <summary>
        ///     Returns the icon, nominally from a font. Look it up at CharMap.
        ///     Specify the hex value prefaced by "\x".
        /// </summary>
        /// <returns>The font icon as an XAML Path.Data string.</returns>
        public string GetIcon()
        {
            // C# \x escapes read one to four hex digits, so keep exactly four digits or a
            // following hex character would be absorbed into the code point.
            return "\xF0E8";
        }

        /// <summary>
        ///     Gets the display name of the plugin. Displays in the main UI.
        /// </summary>
        /// <returns>Display name</returns>
        public string GetDisplayName()
        {
            return "Active Directory";
        }

        /// <summary>
        ///     Gets the description of the plugin. Displays in the main UI when the user highlights the plugin in the UI.
        /// </summary>
        /// <returns>Description</returns>
        public string GetDescription()
        {
            return "Join an AD domain or workgroup.";
        }

        /// <summary>
        ///     Gets the plugin version. The plugin version is based on the assembly version.
        /// </summary>
        /// <returns>Version</returns>
        public string GetVersion()
        {
            // This reads the Win32 file version resource of the DLL on disk, which can differ from
            // the assembly version.
            var assembly = Assembly.GetExecutingAssembly();
            var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);

            // This is null when the file carries no version resource.
            return info.FileVersion;
        }

        /// <summary>
        ///     Gets the assembly name for the plugin.
        /// </summary>
        /// <returns>Assembly name</returns>
        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        /// <summary>
        ///     In certain parts of the application empty profiles are needed. This method provides a means for creating an
        ///     empty profile. NOTE: This does not set the Profile property, so the profile path must be passed back out
        ///     via Load i.e. editorInstance.Load(editorInstance.PreferredProfileName, pluginMetadata);
        /// </summary>
        /// <returns>An empty profile of the appropriate type.</returns>
        public object CreateEmptyProfile()
        {
            // The constructor creates the nested ActiveDirectory and Workgroup objects, so an
            // empty profile never has null sections.
            var profile = new ActiveDirectoryWorkgroup();
            // Path is the assembly name plus ".dll". For an assembly named X, this gives "X.dll".
            profile.Path = GetAssemblyName() + ".dll";

            return profile;
        }
    }
}
