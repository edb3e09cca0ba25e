/*
 * Registers the script-hook step with the host through the IPlugin contract. It hands out a new
 * editor control, an XML serializer bound to the Xml.MarketHooks model and a scripter. It also
 * hands out a PowerShell provisioner typed on that same scripter class, so provisioning and
 * scripting use the same generator. The remaining members return fixed metadata, and
 * CreateEmptyProfile seeds a new model whose Path names this plugin's own assembly file.
 */
using System.Diagnostics;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.MarketHooks.Controls;
using BribeRix.Provisioning.Windows.Plugins.MarketHooks.Xml;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Serializer;

namespace BribeRix.Provisioning.Windows.Plugins.MarketHooks
{
    public class MarketHooksPlugin : IPlugin
    {
        public IEditor GetEditor()
        {
            return new Controls.MarketHooks();
        }

        public ISerializer GetSerializer()
        {
            // The serializer is tied to Xml.MarketHooks, the same type CreateEmptyProfile returns,
            // so saved profiles read back into that model.
            return new Serializer(typeof(Xml.MarketHooks));
        }
        public IScripter GetScripter()
        {
            return new MarketHooksScripter();
        }

        public IProvisioner GetProvisioner()
        {
            return new PowerShellProvisioner<MarketHooksScripter>();
        }

        public PlatformType GetUserInterfacePlatformType()
        {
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
            // Builds a one-character string from the code point, because the icon is handed over
            // as text rather than as an image.
            return char.ConvertFromUtf32(0xf020);
        }

        public string GetDisplayName()
        {
            return "Script hook";
        }

        public string GetDescription()
        {
            return "Run a PowerShell script.";
        }

        public string GetVersion()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Reads the file version resource of the assembly file on disk, so the result follows
            // the file's version info, not the assembly identity version.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assembly.Location);
            return fvi.FileVersion;
        }

        public string GetAssemblyName() => Assembly.GetExecutingAssembly().GetName().Name;

        public object CreateEmptyProfile()
        {
            var scripting = new Xml.MarketHooks();
            scripting.Path = GetAssemblyName() + ".dll";
            return scripting;
        }
    }
}
