/*
 * Wraps one Nic record for data binding, passing each property straight through to it and raising
 * change notifications, including for values derived from others such as IpOrDhcp. Validation runs
 * through the IDataErrorInfo indexer: each bound field sets its own error flag, and CheckForErrors
 * folds the three flags into HasUiErrors. The constructor seeds those flags so a form opened with
 * blank required fields starts out in error. Setting IpAddress also marks on the Nic whether the
 * network part of the address moved. Picking an adapter or turning off manual name entry rewrites
 * the Nic's name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using BribeRix.Provisioning.Windows.Plugins.Networking.Xml;
using BribeRix.Provisioning.Windows.Shared;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.Networking.ViewModels
{
    public class NicViewModel : PluginViewModelBase, IDataErrorInfo
    {
        #region Member Variables

        /// <summary>
        /// The wrapped record; every Nic property reads and writes it directly, so edits land on it
        /// without a separate save step.
        /// </summary>
        private readonly Nic _nic;

        #endregion

        #region Public Properties

        #region Nic Properties

        /// <summary>
        /// Raises no notification itself; SelectedNic and ManuallyEnterNetworkName raise it after
        /// they change the name.
        /// </summary>
        public string InterfaceName
        {
            get { return _nic.NicName; }
            set { _nic.NicName = value; }
        }

        /// <summary>
        /// Shares NicName with InterfaceName but notifies only under its own name, so bindings to
        /// InterfaceName are not refreshed when this is set.
        /// </summary>
        public string InterfaceNameWindows
        {
            get { return _nic.NicName; }
            set
            {
                _nic.NicName = value; 
                OnPropertyChanged(() => InterfaceNameWindows);
            }
        }

        /// <summary>
        /// Has no backing field, so the IpAddress and UseDhcp setters raise its change for it.
        /// </summary>
        public string IpOrDhcp
        {
            get { return 
                this.UseDhcp ? "(DHCP)" : this.IpAddress; }
        }
        

        public string IpAddress
        {
            get { return _nic.IpAddress; }
            set
            {
                // Must run before the assignment, because it compares the still-stored old address
                // with the new one.
                this.HasIpAddressChanged(_nic.IpAddress, value);
               
                _nic.IpAddress = value;
                OnPropertyChanged(() => IpAddress);
                OnPropertyChanged(() => this.IpOrDhcp);
            }
        }

        /// <summary>
        /// Order in which the NICs are defined
        /// </summary>
        public int OrderNumber
        {
            get { return _nic.Number; }
            set
            {
                _nic.Number = value;
                OnPropertyChanged(() => OrderNumber);
            }
        }

        public bool Enabled
        {
            get { return _nic.Enabled; }
            set
            {
                _nic.Enabled = value;
                OnPropertyChanged(() => Enabled);
            }
        }

        public string NetworkSubnet
        {
            get { return _nic.NetworkSubnet; }
            set
            {
                _nic.NetworkSubnet = value;
                OnPropertyChanged(() => NetworkSubnet);
            }
        }

        public string DefaultGateway
        {
            get { return _nic.DefaultGateway; }
            set
            {
                _nic.DefaultGateway = value;
                OnPropertyChanged(() => DefaultGateway);
            }
        }

        public string DnsPrimary
        {
            get { return _nic.DnsPrimary; }
            set
            {
                _nic.DnsPrimary = value;
                OnPropertyChanged(() => DnsPrimary);
            }
        }

        public string DnsSecondary
        {
            get { return _nic.DnsSecondary; }
            set
            {
                _nic.DnsSecondary = value;
                OnPropertyChanged(() => DnsSecondary);
            }
        }

        public string DnsTertiary
        {
            get { return _nic.DnsTertiary; }
            set
            {
                _nic.DnsTertiary = value;
                OnPropertyChanged(() => DnsTertiary);
            }
        }

        public string DnsSuffix
        {
            get { return _nic.DnsSuffix; }
            set
            {
                _nic.DnsSuffix = value;
                OnPropertyChanged(() => DnsSuffix);
            }
        }

        public bool UseDhcp
        {
            get { return _nic.UseDhcp; }
            set
            {
                // Raising IpAddress and NetworkSubnet makes bindings query the indexer again,
                // whose rules skip those fields under DHCP, so their error flags clear or come
                // back as DHCP is toggled.
                _nic.UseDhcp = value;
                OnPropertyChanged(() => UseDhcp);
                OnPropertyChanged(() => this.IpOrDhcp);
                OnPropertyChanged(() => IpAddress);
                OnPropertyChanged(() => NetworkSubnet);
            }
        }
        #endregion

        public NetworkAdaptorViewModel SelectedNic
        {
            get { return _selectedNetworkViewModel; }
            set
            {
                // A null selection keeps the previous adapter and name, but the notifications
                // below still fire.
                if (value != null)
                {
                    this._selectedNetworkViewModel = value;
                    _nic.NicName = this._selectedNetworkViewModel.NetworkName;
                }

                OnPropertyChanged(() => SelectedNic);
                OnPropertyChanged(() => InterfaceName);
            }
        }

        #region UI Properties

        public bool IpAddressError
        {
            get { return _ipAddressError; }
            set
            {
                _ipAddressError = value;
                OnPropertyChanged(() => IpAddressError);
            }
        }

        public bool SubnetMaskError
        {
            get { return _subnetMaskError; }
            set
            {
                _subnetMaskError = value;
                OnPropertyChanged(() => SubnetMaskError);
            }
        }

        public bool InterfaceNameError
        {
            get { return _interfaceNameError; }
            set
            {
                _interfaceNameError = value;
                OnPropertyChanged(() => InterfaceNameError);
            }
        }

        public string Error { get; private set; }

        /// <summary>
        /// Out target of TryParse, shared by the IP and subnet checks.
        /// </summary>
        private IPAddress _ipAddress;
        private bool _ipAddressError;
        private NetworkAdaptorViewModel _selectedNetworkViewModel;
        private bool _subnetMaskError;
        private bool _manuallyEnterNetworkName;
        private bool _interfaceNameError;

        /// <summary>
        /// Indexer on the ViewModel is used to validate the values of the bound properties.
        /// The dataFieldName refers to the name of the property on the ViewModel that is the
        /// target of the binding.
        /// </summary>
        /// <param name="dataFieldName">Name of the Property that triggered the event</param>
        /// <returns>String.Empty if valid, error string if invalid</returns>
        public string this[string dataFieldName]
        {
            get
            {
                // An empty string tells the binding the field is valid.
                var error = string.Empty;

                switch (dataFieldName)
                {
                    case "IpAddress":
                        // Empty or unparsable text is an error only while DHCP is off; for example
                        // "abc" fails with UseDhcp false and passes with UseDhcp true.
                        if ((String.IsNullOrEmpty(this.IpAddress) ||
                            !IPAddress.TryParse(this.IpAddress, out this._ipAddress)) && 
                            !UseDhcp)
                        {
                            this.IpAddressError = true;
                            error = "Please enter a valid IP address.";
                        }
                        else
                        {
                            this.IpAddressError = false;
                        }
                        break;

                    case "NetworkSubnet":
                        // Same rule as the address: anything IPAddress.TryParse accepts passes,
                        // and the mask's bit pattern is not checked here.
                        if ((String.IsNullOrEmpty(this.NetworkSubnet) ||
                            !IPAddress.TryParse(this.NetworkSubnet, out this._ipAddress)) && 
                            !UseDhcp)
                        {
                            this.SubnetMaskError = true;
                            error = "Please enter a valid subnet mask.";
                        }
                        else
                        {
                            this.SubnetMaskError = false;
                        }
                        break;

                    case "InterfaceName":
                        // Reduces to "name is empty and manual entry is on". Manual on with ""
                        // gives an error; manual off with "" is valid, since the name then comes
                        // from the selected adapter.
                        if ((!String.IsNullOrEmpty(this.InterfaceName) || ManuallyEnterNetworkName == false) == false)
                        {
                            this.InterfaceNameError = true;
                            error = "Please enter a valid network name.";
                        }
                        else
                        {
                            this.InterfaceNameError = false;
                        }
                        break;
                    // Reruns the name rule when the checkbox toggles, so the flag updates without
                    // the name being edited.
                    case "ManuallyEnterNetworkName":
                        if ((!String.IsNullOrEmpty(this.InterfaceName) || ManuallyEnterNetworkName == false) == false)
                        {
                            this.InterfaceNameError = true;
                            error = "Please enter a valid network name.";
                        }
                        else
                        {
                            this.InterfaceNameError = false;
                        }
                        break;

                }

                // Runs after every query, including unlisted field names, so HasUiErrors always
                // matches the three flags.
                this.CheckForErrors();

                return error;
            }
        }

        public bool ManuallyEnterNetworkName
        {
            get { return _manuallyEnterNetworkName; }
            set
            {
                _manuallyEnterNetworkName = value;
                if (!_manuallyEnterNetworkName)
                {
                    // Turning manual entry off discards a typed name and falls back to the
                    // selected adapter's name, or to empty if none is selected.
                    _nic.NicName = this.SelectedNic != null ? this.SelectedNic.NetworkName : string.Empty;
                }
                OnPropertyChanged(() => ManuallyEnterNetworkName);
                // Notifying InterfaceName shows the reverted name and makes the binding revalidate
                // it.
                OnPropertyChanged(() => InterfaceName);
            }
        }

        #endregion

        #endregion

        #region Constructor

        public NicViewModel(Nic nic)
        {
            this._nic = nic;
            // Flags blank required fields at once, before the user edits anything.
            this.CheckForInitialErrors();
        }

        private void HasIpAddressChanged(string oldIpAddress, string newIpAddress)
        {
            if (!this._nic.HasIpChanged && oldIpAddress != null && oldIpAddress != newIpAddress)
            {
                var oldIp = oldIpAddress.Split('.');
                var newIp = (newIpAddress ?? string.Empty).Split('.');

                if (oldIp.ElementAtOrDefault(0) != newIp.ElementAtOrDefault(0) ||
                    oldIp.ElementAtOrDefault(1) != newIp.ElementAtOrDefault(1) ||
                    oldIp.ElementAtOrDefault(2) != newIp.ElementAtOrDefault(2))
                {
                    this._nic.HasIpChanged = true;
                }
            }
        }

        /// <summary>
        /// Collapses the per-field flags into the base class's HasUiErrors.
        /// </summary>
        private void CheckForErrors()
        {
            if (IpAddressError || SubnetMaskError || InterfaceNameError)
            {
                HasUiErrors = true;
            }
            else
            {
                HasUiErrors = false;
            }            
        }

        /// <summary>
        /// Checks only for emptiness, not parsing, so a malformed stored value is flagged only once
        /// the indexer is queried for that field.
        /// </summary>
        private void CheckForInitialErrors()
        {
            if (String.IsNullOrEmpty(this.IpAddress) && !UseDhcp)
            {
                this.IpAddressError = true;
            }

            if (String.IsNullOrEmpty(this.NetworkSubnet) && !UseDhcp)
            {
                this.SubnetMaskError = true;
            }

            if (String.IsNullOrEmpty(this.InterfaceName) && ManuallyEnterNetworkName)
            {
                this.InterfaceNameError = true;
            }

            this.CheckForErrors();
        } 
        #endregion
    }
}
