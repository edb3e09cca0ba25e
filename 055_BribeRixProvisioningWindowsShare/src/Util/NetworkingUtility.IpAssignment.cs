/*
 * Switches the first active wired or wireless adapter between DHCP and a fixed IPv4 setup through
 * WMI. The public AssignDHCP and AssignStaticIP pick an adapter with GetAvailableNetworkAdapter
 * and pass its description to EnableDHCPOnAdapter or AssignStaticIPToAdapter. Both of those go
 * through ApplyFunctionToAdapter, which finds the matching Win32_NetworkAdapterConfiguration
 * object and runs a callback on it. Each step reports through Result objects with a Success flag
 * and a message rather than throwing, and exceptions are logged and turned into failure results at
 * each level. The static logger is the only shared state.
 */
using log4net;
using BribeRix.Provisioning.Portable.Core;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Controls;
using System.Management;
using System.Net.NetworkInformation;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// Utility class for Networking settings and utility functions.
    /// </summary>
    public static partial class NetworkingUtility
    {
        /// <summary>
        /// Logger keyed to the NetworkingUtility type and used by every method in this part of the
        /// class.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum ViewState
        {
            Input,
            Progress,
            Results
        }

        /// <summary>
        /// Enable DHCP on a given adapter.
        /// </summary>
        /// <param name="adapterName">Adapter name (network connection name)</param>
        /// <returns>Success flag and error message if needed.</returns>
        private static Result EnableDHCPOnAdapter(string adapterName)
        {
            try
            {
                // The lookup of the configuration object is left to ApplyFunctionToAdapter, which
                // has its own catch, so an exception thrown inside this callback comes back as
                // that method's generic failure result rather than reaching the catch below.
                return ApplyFunctionToAdapter(adapterName, (config) =>
                {
                    _log.InfoFormat("Calling EnableDHCP on adapter config...");
                    // EnableDHCP needs no input values, so the parameter object is fetched and
                    // passed on unchanged; it is disposed once the call returns.
                    using (var inParams = config.GetMethodParameters("EnableDHCP"))
                    {
                        var outParams = config.InvokeMethod("EnableDHCP", inParams, null);
                        // A WMI return code of 0 or 1 (reboot required) means success; any other
                        // code is reported as a failure.
                        var dhcpReturnValue = Convert.ToUInt32(outParams["ReturnValue"]);
                        _log.InfoFormat("EnableDHCP() result: {0}", dhcpReturnValue);
                        if (dhcpReturnValue > 1)
                        {
                            return new Result
                            {
                                Success = false,
                                ErrorMessage = string.Format("Error enabling DHCP on adapter '{0}' (code {1}).", adapterName, dhcpReturnValue)
                            };
                        }
                    }
                    // Reached for return codes 0 and 1; for example, code 1 falls through to here,
                    // while code 2 returns the failure above with 2 in the message.
                    return new Result
                    {
                        Success = true,
                        ErrorMessage = string.Empty
                    };
                });
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception enabling DHCP on adapter '{0}': {1}", adapterName, ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = string.Format("Error enabling DHCP on adapter '{0}'.", adapterName)
                };
            }
        }

        /// <summary>
        /// Apply a function to a network configuration for a given adapter.
        /// This handles looking up the network configuration and correctly passing it into the function.
        /// </summary>
        /// <param name="adapterName">Adapter name (network connection name)</param>
        /// <param name="function">Function to apply to network configuration for the named adapter.</param>
        /// <returns>Output of function, or a failure result if we can't find the config or an exception is thrown in the function.</returns>
        private static Result ApplyFunctionToAdapter(string adapterName, Func<ManagementObject, Result> function)
        {
            try
            {
                // Two WMI classes are needed. The adapter is first found by name in
                // Win32_NetworkAdapter. The configuration object that exposes EnableDHCP,
                // EnableStatic and SetGateways is then found in Win32_NetworkAdapterConfiguration
                // by the InterfaceIndex the two share.
                _log.InfoFormat("Enumerating network adapters in WMI...");
                using (var networkAdapters = new ManagementClass("Win32_NetworkAdapter"))
                using (var adapters = networkAdapters.GetInstances())
                {
                    // String == is an exact, case-sensitive ordinal comparison against the WMI
                    // Name property. The callers in this class pass a NetworkInterface Description
                    // here, and if several adapters match, the first one enumerated is used.
                    var adapter = adapters.Cast<ManagementObject>().FirstOrDefault(a => (string)a["Name"] == adapterName);
                    if (adapter == null)
                    {
                        return new Result
                        {
                            Success = false,
                            ErrorMessage = string.Format("Cannot find network adapter '{0}'.", adapterName)
                        };
                    }

                    _log.InfoFormat("Enumerating network adapter configs in WMI...");
                    using (var networkAdapterConfigs = new ManagementClass("Win32_NetworkAdapterConfiguration"))
                    using (var configs = networkAdapterConfigs.GetInstances())
                    {
                        // The unboxing cast throws if the property is null; that exception ends up
                        // in the catch below as a generic failure result.
                        var interfaceIndex = (uint)adapter["InterfaceIndex"];
                        var config = configs.Cast<ManagementObject>().FirstOrDefault(c => (uint)c["InterfaceIndex"] == interfaceIndex);
                        if (config == null)
                        {
                            return new Result
                            {
                                Success = false,
                                ErrorMessage = string.Format("Cannot find network adapter configuration for adapter '{0}' (InterfaceIndex {1}).", adapterName, interfaceIndex)
                            };
                        }

                        // The callback runs inside both using blocks, so the configuration object
                        // is still live while it invokes WMI methods. Its result is passed back
                        // unchanged, and anything it throws is caught below.
                        return function(config);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception applying network settings to adapter '{0}': {1}", adapterName, ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = string.Format("Error applying network settings to adapter '{0}'.", adapterName)
                };
            }
        }

        /// <summary>
        /// Assign a static IP to a network adapter.
        /// </summary>
        /// <param name="adapterName">Adapter name (network connection name).</param>
        /// <returns>Success and error message if required.</returns>
        private static Result AssignStaticIPToAdapter(string adapterName, string ipAddress, string subnetMask, string defaultGateway)
        {
            try
            {
                // Two WMI calls run in sequence: EnableStatic sets the address and mask, then
                // SetGateways sets the default gateway. A failed EnableStatic returns before the
                // gateway is touched, while a failed SetGateways leaves the address and mask that
                // were already applied in place.
                return ApplyFunctionToAdapter(adapterName, (config) =>
                {
                    _log.InfoFormat("Calling EnableStatic on adapter config...");
                    using (var enableInputs = config.GetMethodParameters("EnableStatic"))
                    {
                        // These WMI parameters take arrays, so each value is wrapped in a
                        // one-element array, giving exactly one address and one mask.
                        enableInputs["IPAddress"] = new string[] { ipAddress };
                        enableInputs["SubnetMask"] = new string[] { subnetMask };
                        var enableOutputs = config.InvokeMethod("EnableStatic", enableInputs, null);
                        // As with DHCP, return codes from EnableStatic and SetGateways other than
                        // 0 or 1 (reboot required) are reported as failures.
                        var enableReturnValue = Convert.ToUInt32(enableOutputs["ReturnValue"]);
                        _log.InfoFormat("EnableStatic() result: {0}", enableReturnValue);
                        if (enableReturnValue > 1)
                        {
                            return new Result
                            {
                                Success = false,
                                ErrorMessage = string.Format("Error setting IP '{0}', subnet '{1}' on adapter '{2}' (code {3}).", ipAddress, subnetMask, adapterName, enableReturnValue)
                            };
                        }
                    }

                    _log.InfoFormat("Calling SetGateways on adapter config...");
                    using (var gatewayInputs = config.GetMethodParameters("SetGateways"))
                    {
                        gatewayInputs["DefaultIPGateway"] = new string[] { defaultGateway };
                        // A single gateway with cost metric 1, matching the one-element
                        // DefaultIPGateway array.
                        gatewayInputs["GatewayCostMetric"] = new int[] { 1 };
                        var setGatewaysOutputs = config.InvokeMethod("SetGateways", gatewayInputs, null);
                        var gatewayReturnValue = Convert.ToUInt32(setGatewaysOutputs["ReturnValue"]);
                        _log.InfoFormat("SetGateways() result: {0}", gatewayReturnValue);
                        if (gatewayReturnValue > 1)
                        {
                            return new Result
                            {
                                Success = false,
                                ErrorMessage = string.Format("Error setting gateway '{0}' on adapter '{1}' (code {2}).", defaultGateway, adapterName, gatewayReturnValue)
                            };
                        }
                    }

                    // Reached only when both return codes were 0 or 1.
                    return new Result
                    {
                        Success = true,
                        ErrorMessage = string.Empty
                    };
                });
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception setting IP '{0}', subnet '{1}', gateway '{2}' on adapter '{3}': {4}", ipAddress, subnetMask, defaultGateway, adapterName, ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = string.Format("Error setting IP '{0}', subnet '{1}', gateway '{2}' on adapter '{3}'.", ipAddress, subnetMask, defaultGateway, adapterName)
                };
            }
        }

        /// <summary>
        /// Find the first applicable network adapter to assign IP settings directly.
        /// Prefers an active Ethernet adapter over an active wireless one.
        /// </summary>
        private static Result<string> GetAvailableNetworkAdapter() 
        {
            // Only adapters that are Up and of type Ethernet or Wireless80211 are considered. The
            // query is lazy, so the interface list is enumerated again by each Any or Where below.
            var wiredAndWireless = NetworkInterface.GetAllNetworkInterfaces().Where(nic => (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                || nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) && nic.OperationalStatus == OperationalStatus.Up);
            NetworkInterfaceType preferredType;
            // The adapter type is chosen first: if any active Ethernet adapter exists, wireless
            // adapters are ignored. With one wired and one wireless adapter both up, the wired one
            // is used.
            if (wiredAndWireless.Any(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet))
            {
                preferredType = NetworkInterfaceType.Ethernet;
            }
            else
            {
                preferredType = NetworkInterfaceType.Wireless80211;
            }
            // Takes the first adapter of the preferred type in enumeration order and returns its
            // Description, which is the string later compared with the WMI Name property.
            var descriptor = wiredAndWireless.Where(nic => nic.NetworkInterfaceType == preferredType && nic.OperationalStatus == OperationalStatus.Up).Select(nic => nic.Description).FirstOrDefault();

            // An empty or whitespace value covers two cases: no matching adapter at all, and a
            // match whose description is blank.
            if (string.IsNullOrWhiteSpace(descriptor))
            {
                return new Result<string>
                {
                    Success = false,
                    ErrorMessage = "Could not find an active Ethernet or wireless network adapter.",
                    Data = string.Empty
                };
            }
            return new Result<string>
            {
                Success = true,
                ErrorMessage = string.Empty,                
                Data = descriptor
            };
        }

        /// <summary>
        /// Assign DHCP to a network adapter.
        /// </summary>
        public static Result AssignDHCP()
        {
            try
            {
                var adapterLookup = GetAvailableNetworkAdapter();
                // Result<string> is passed where Result is expected, so the caller still receives
                // the lookup's Success flag and message.
                if (!adapterLookup.Success)
                {
                    return adapterLookup;
                }
                return EnableDHCPOnAdapter(adapterLookup.Data);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception enabling DHCP: {0}", ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = "Error enabling DHCP."
                };
            }
        }

        /// <summary>
        /// Assign a static IP address to the network adapter.
        /// </summary>
        public static Result AssignStaticIP(string ipAddress, string subnetMask, string defaultGateway)
        {
            try
            {
                // validate each of IP, subnet, gateway.
                IPAddress addressCheck;
                if (!IPAddress.TryParse(ipAddress, out addressCheck))
                {
                    return new Result
                    {
                        Success = false,
                        ErrorMessage = string.Format("Invalid IP address '{0}'.", ipAddress)
                    };
                }
                if (!IPAddress.TryParse(subnetMask, out addressCheck))
                {
                    return new Result
                    {
                        Success = false,
                        ErrorMessage = string.Format("Invalid subnet mask '{0}'.", subnetMask)
                    };
                }
                if (!IPAddress.TryParse(defaultGateway, out addressCheck))
                {
                    return new Result
                    {
                        Success = false,
                        ErrorMessage = string.Format("Invalid default gateway '{0}'.", defaultGateway)
                    };
                }
                var adapterLookup = GetAvailableNetworkAdapter();
                if (!adapterLookup.Success)
                {
                    return adapterLookup;
                }
                // The adapter Description from the lookup is what is passed on as the adapter
                // name.
                return AssignStaticIPToAdapter(adapterLookup.Data, ipAddress, subnetMask, defaultGateway);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception setting IP '{0}', subnet '{1}', gateway '{2}': {3}", ipAddress, subnetMask, defaultGateway, ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = string.Format("Error setting IP '{0}', subnet '{1}', gateway '{2}'.", ipAddress, subnetMask, defaultGateway)
                };
            }
        }
    }
}
