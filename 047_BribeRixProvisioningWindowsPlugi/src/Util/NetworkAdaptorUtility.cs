/*
 * Lists the network adaptors on the local machine for the editor. It runs Get-NetAdapter through
 * an in-process PowerShell instance, takes each adaptor's Name, and wraps each one in a
 * NetworkAdaptorViewModel marked as present on the device. Errors at either level are logged and
 * not rethrown, so callers receive an empty or partial list instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using log4net;
using BribeRix.Provisioning.Windows.Plugins.Networking.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.Networking.Util
{
    public static class NetworkAdaptorUtility
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static bool _isSC;

        public static ObservableCollection<NetworkAdaptorViewModel> GetCurrentNetworkAdaptorList()
        {
            ObservableCollection<NetworkAdaptorViewModel> networkAdaptorCardList = new ObservableCollection<NetworkAdaptorViewModel>();
            try
            {
                // Display names are numbered from 1 in the order PowerShell returned them, so
                // adaptors Ethernet and Wi-Fi become 1:Ethernet and 2:Wi-Fi.
                int nameNumber = 1;
                foreach (string networkName in GetNetworkAdaptorsOnDevice())
                {
                    networkAdaptorCardList.Add(new NetworkAdaptorViewModel()
                    {
                        NetworkName = networkName,
                        IsNetworkOnDevice = true,
                        NetworkDisplayName = nameNumber + ":" + networkName
                    });
                    nameNumber++;
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception loading network adaptor list: {0}", e);
            }

            return networkAdaptorCardList;
        }

        private static IEnumerable<string> GetNetworkAdaptorsOnDevice()
        {
            List<string> networkAdaptors = new List<string>();

            try
            {
                string script = "Get-NetAdapter | Select Name,InterfaceDescription";

                PowerShell powerShell = PowerShell.Create().AddScript(script);
                // Results are read as dynamic objects, so a missing Name property fails at run
                // time and ends the loop, keeping only the names gathered before it.
                foreach (dynamic psObject in powerShell.Invoke().ToList())
                {
                    networkAdaptors.Add(psObject.Name.ToString());
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception loading network adaptors: {0}", e);
            }

            return networkAdaptors;
        }
        
    }
}
