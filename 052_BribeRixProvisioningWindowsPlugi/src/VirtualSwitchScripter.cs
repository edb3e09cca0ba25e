using System.Text;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches
{
    /// <summary>
    /// Renders the virtual switches as Hyper-V New-VMSwitch lines: external when bound to a
    /// physical adapter (with or without host access), else internal.
    /// </summary>
    public class VirtualSwitchScripter : PowerShellScripter<Xml.VirtualSwitches>
    {
        protected override string GenerateScript(Xml.VirtualSwitches virtualSwitches, Portable.Core.Xml.Shared sharedData)
        {
            var sb = new StringBuilder();
            sb.AppendLine("");
            sb.AppendLine("# Script: Virtual switches");
            sb.AppendLine("");
            sb.AppendLine("Write-Host \"Executing Plugin 'Virtual switches'......\"");

            var errorAction = StoreControllerUtility.pluginCritical.Contains("Virtual switches") ? "Stop" : "Continue";

            foreach (var virtualSwitch in virtualSwitches.Switches)
            {
                if (string.IsNullOrWhiteSpace(virtualSwitch.ExternalEthernetPort))
                {
                    sb.AppendLine(string.Format("New-VMSwitch -Name \"{0}\" -SwitchType Internal -ErrorAction {1}", Escape(virtualSwitch.Name), errorAction));
                }
                else
                {
                    sb.AppendLine(string.Format("New-VMSwitch -Name \"{0}\" -NetAdapterName \"{1}\" -AllowManagementOS ${2} -ErrorAction {3}",
                        Escape(virtualSwitch.Name), Escape(virtualSwitch.ExternalEthernetPort), virtualSwitch.AllowHostAccess ? "true" : "false", errorAction));
                }
            }

            sb.AppendLine("Write-Host \"******************************************\"");
            return sb.ToString();
        }

        private static string Escape(string value)
        {
            return (value ?? string.Empty).Replace("`", "``").Replace("$", "`$").Replace("\"", "`\"");
        }
    }
}
