namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using BribeRix.Provisioning.Portable.Core;
    using BribeRix.Provisioning.Portable.Core.Interfaces;
    using BribeRix.Provisioning.Portable.Core.Xml;
    using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml;
    using BribeRix.Provisioning.Windows.Shared.Scripting;
    using BribeRix.Provisioning.Windows.Shared.Serializer;

    /// <summary>
    /// This class handles the actions of the plugin
    /// </summary>
    public class OperatingSystemPlugin : IPlugin
    {
        /// <summary>
        /// Gets the plugin UI editor.
        /// </summary>
        public IEditor GetEditor()
        {
            // Each call builds a new control with no view model until Load is called on it.
            return new Controls.OperatingSystem();
        }

        /// <summary>
        /// Gets the serializer. Used to convert the E2E object into the final XML object.
        /// </summary>
        /// <returns>A Serializer used to serialize the E2E profile into the plugin-specific XML profile</returns>
        public ISerializer GetSerializer()
        {
            // The serializer is bound to Xml.OperatingSystem, the same type that
            // CreateEmptyProfile returns and the editor's Load expects.
            return new Serializer(typeof(Xml.OperatingSystem));
        }

        /// <summary>
        /// Gets the plugin scripter.
        /// </summary>
        public IScripter GetScripter()
        {
            return new OperatingSystemScripter();
        }

        /// <summary>
        /// Gets the plugin provisioner.
        /// </summary>
        public IProvisioner GetProvisioner()
        {
            // The provisioner runs the same scripter type that GetScripter returns.
            return new PowerShellProvisioner<OperatingSystemScripter>();
        }

        /// <summary>
        /// Gets the type of the user interface platform.
        /// </summary>
        /// <returns>Whether or not the user interface runs on the client or the server.</returns>
        public PlatformType GetUserInterfacePlatformType()
        {
            return PlatformType.Client;
        }

        /// <summary>
        /// Gets the type of the target platform.
        /// </summary>
        /// <returns>Whether or not scripts and the provisioning process run on the client or the server.</returns>
        public PlatformType GetTargetPlatformType()
        {
            return PlatformType.Client;
        }

        /// <summary>
        /// Gets whether or not this plugin can be scripted.
        /// </summary>
        /// <returns>Whether or not this plugin can be scripted.</returns>
        public bool CanScript()
        {
            return true;
        }

        /// <summary>
        /// Gets whether or not this plugin can be provisioned.
        /// </summary>
        /// <returns>Whether or not this plugin can be provisioned.</returns>
        public bool CanProvision()
        {
            return true;
        }

        /// <summary>
        /// Gets the plugin icon. Used to get an icon in the "puzzle piece" menu.
        /// </summary>
        public string GetIcon()
        {
            // 0xF17A is a private-use code point, so the returned one-character string shows only
            // in a font that defines that glyph.
            return char.ConvertFromUtf32(0xF17A);
        }

        /// <summary>
        /// Gets the display name. Used as the header of the tab once clicked in the "puzzle pieces menu".
        /// </summary>
        public string GetDisplayName()
        {
            // "OS" is also the key OperatingSystemScripter looks up in pluginCritical, so renaming
            // it changes that lookup.
            return "OS";
        }

        /// <summary>
        /// Gets the description. Used as the tooltip.
        /// </summary>
        public string GetDescription()
        {
            return "Adjust displays, screensaver, and power.";
        }

        /// <summary>
        /// Gets the plugin version.
        /// </summary>
        public string GetVersion()
        {
            Assembly assem = Assembly.GetExecutingAssembly();
            // This reads the file version of the DLL on disk, not the assembly version.
            FileVersionInfo asinfo = FileVersionInfo.GetVersionInfo(assem.Location);
            return asinfo.FileVersion;
        }

        /// <summary>
        /// Gets the plugin DLL name. Used for the provisioning process to invoke the right DLL.
        /// </summary>
        public string GetAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        /// <summary>
        /// Creates an empty profile.
        /// </summary>
        /// <returns>An empty profile.</returns>
        public object CreateEmptyProfile()
        {
            // Path is the DLL file name, for example "Name.dll" from assembly name "Name". It
            // links the profile to this plugin's DLL.
            return new Xml.OperatingSystem
            {
                Path = GetAssemblyName() + ".dll"
            };
        }
    }
}
