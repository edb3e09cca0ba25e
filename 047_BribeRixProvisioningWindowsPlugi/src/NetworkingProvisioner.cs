/*
 * Adds a confirmation step in front of the PowerShell provisioning inherited from its base class.
 * When the profile is a Networking profile and any NIC reports a changed IP, the user is asked
 * whether to continue.
 */
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Windows;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using Xml = BribeRix.Provisioning.Windows.Plugins.Networking.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Networking
{
    public class NetworkingProvisioner : PowerShellProvisioner<NetworkingScripter>, IProvisionConfirm
    {
        public bool ConfirmProvisioning(object profile)
        {
            Xml.Networking networking = profile as Xml.Networking;
            // Profiles of another type, or with no NIC whose IP changed, proceed without a prompt.
            if (networking != null && networking.Nics.Any(nic => nic.HasIpChanged))
            {
                MessageBoxResult result = MessageBox.Show("One or more network interface on the device has changed, this may cause network disruption during provisioning. Do you want to continue?", "Change network adapter IP address",  
                                              MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Cancel); 
                // Only an explicit No cancels; every other result lets provisioning go on.
                if (result == MessageBoxResult.No) 
                { 
                    return false; 
                }
            }
            return true;
        }
    }
}
