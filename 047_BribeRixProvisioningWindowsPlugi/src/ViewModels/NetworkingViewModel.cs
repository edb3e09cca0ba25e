/*
 * Backs the networking plugin page. It wraps the Networking XML model's NICs in NicViewModels
 * sorted by Number and pairs each one with an entry from the device's current network adapter
 * list. It also exposes commands to add, remove, edit and refresh NICs and to fill an IP from a
 * host file. The constructor builds the NIC view models, subscribes to their collection changes,
 * loads the adapters and then matches NICs to adapters; refresh repeats the load-and-match step.
 * Add and remove change both _networking.Nics and _nicViewModels, and each collection change also
 * marks the document as having unsaved changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using log4net;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.Networking.Util;
using BribeRix.Provisioning.Windows.Plugins.Networking.Xml;
using BribeRix.Provisioning.Windows.Shared;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.ViewModels;


namespace BribeRix.Provisioning.Windows.Plugins.Networking.ViewModels
{
    public class NetworkingViewModel : PluginViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// The XML model whose Nics list is changed directly by the add and remove commands and by
        /// the collection handler.
        /// </summary>
        readonly Xml.Networking _networking;
        /// <summary>
        /// Shared provisioning data, read here only to work out the computer name.
        /// </summary>
        readonly Portable.Core.Xml.Shared _sharedData;
        bool _isRefreshing;


        #region Private Variables
        private ObservableCollection<NicViewModel> _nicViewModels;
        private NicViewModel _selectedNic;
        private ObservableCollection<NetworkAdaptorViewModel> _networkAdaptorList;
        private bool _isVisible;
        #endregion

        #region events
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; OnPropertyChanged(() => IsVisible); }
        }

        private string ComputerName
        {
            get
            {
                // A non-empty override wins; otherwise the standard name is computed from the
                // shared data. The result is the key used to look up an IP in the host file.
                return string.IsNullOrEmpty(_sharedData.ComputerNameOverride) ? ComputerNameUtility.GetGlobalStandardName(_sharedData) : _sharedData.ComputerNameOverride;
            }
        }

        public NicViewModel SelectedNic //The NIC the user is currently editing
        {
            get
            {
                return _selectedNic;
            }
            set
            {
                _selectedNic = value;
                OnPropertyChanged(() => SelectedNic);
                OnPropertyChanged(() => IsNicSelected);
            }
        }

        public bool IsNicSelected //Determines if a NIC is selected and the user is editing that NIC
        {
            get
            {
                return SelectedNic != null;
            }
        }

        public ObservableCollection<NicViewModel> NicViewModelList
        {
            get { return _nicViewModels; }
            set
            {
                _nicViewModels = value;
                OnPropertyChanged(() => NicViewModelList);
            }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged(() => IsRefreshing); }
        }
        #endregion

        #region IDataErrorInfo Support

        /// <summary>
        /// Every lookup, whatever the field name, reruns CheckForErrors and returns an empty
        /// string. No per-field message is ever produced, and validation state reaches the UI only
        /// through HasUiErrors.
        /// </summary>
        public string this[string dataFieldName]
        {
            get
            {
                string error = string.Empty;

                switch (dataFieldName)
                {
                    case "SelectedNic":
                        break;
                }

                CheckForErrors();

                return error;
            }
        }

        public String Error { get; private set; }

        public ObservableCollection<NetworkAdaptorViewModel> NetworkAdaptorCardList
        {
            get
            {
                return _networkAdaptorList;
            }
            set
            {
                _networkAdaptorList = value;
                OnPropertyChanged(() => NetworkAdaptorCardList);
            }
        }
        #endregion

        /// <summary>
        /// Logger named after this class; used to warn when a command gets a parameter that is not
        /// a NicViewModel.
        /// </summary>
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public NetworkingViewModel(Xml.Networking networking, Portable.Core.Xml.Shared sharedData)
        {
            _networking = networking;
            _sharedData = sharedData;

            // Sorted List by order number, create ObservableCollection of NicViewModels using fast method
            _nicViewModels = new ObservableCollection<NicViewModel>(networking.Nics.OrderBy(nic => nic.Number).Select(nic => new NicViewModel(nic)));

            //watches changes to list & will update collection
            _nicViewModels.CollectionChanged += OnUiCollectionUpdate;

            // get list of network adapters on the device
            _networkAdaptorList = NetworkAdaptorUtility.GetCurrentNetworkAdaptorList();
            // The adapter list must already be loaded, because matching reads
            // NetworkAdaptorCardList.
            SetSelectedNetworkAdaptors();

            // _isVisible is still false at this point, so this call returns at once and leaves
            // HasUiErrors unchanged.
            CheckForErrors();
        }

        // set the default dropdown selection for each NIC
        public void SetSelectedNetworkAdaptors()
        {
            //check to see if there is a nic that has not been displayed yet when loading file 
            foreach (var nicViewModel in _nicViewModels)
            {
                // A NIC whose InterfaceName is not among the adapter names gets a placeholder
                // adapter marked as not on the device. The placeholder is appended to the list so
                // the dropdown can still show the saved name. For example, a saved "Ethernet 2"
                // that is absent becomes an entry shown as "Ethernet 2 - Not found". Because the
                // placeholder joins the list, a later NIC with the same missing name takes the
                // else branch and shares it.
                if (!NetworkAdaptorCardList.Select(n => n.NetworkName).Contains(nicViewModel.InterfaceName))
                {
                    // don't add for empty
                    if (nicViewModel.InterfaceName != String.Empty)
                    {
                        nicViewModel.SelectedNic = new NetworkAdaptorViewModel()
                        {
                            IsNetworkOnDevice = false,
                            NetworkDisplayName = nicViewModel.InterfaceName + " - Not found",
                            NetworkName = nicViewModel.InterfaceName
                        };
                        NetworkAdaptorCardList.Add(nicViewModel.SelectedNic);
                    }
                }
                else
                {
                    // Takes the first adapter whose NetworkName matches exactly. A NIC with an
                    // empty InterfaceName keeps whatever SelectedNic it already had.
                    nicViewModel.SelectedNic = NetworkAdaptorCardList.FirstOrDefault(n => n.NetworkName == nicViewModel.InterfaceName);
                }

            }
        }

        #region Event Handlers
        private void OnUiCollectionUpdate(object sender, NotifyCollectionChangedEventArgs e)
        {

            // On Remove, drops every Nic found in OldItems. On any other action, it appends those
            // NewItems that are Nic instances.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                _networking.Nics.RemoveAll(nic => e.OldItems.Contains(nic));
            }
            else
            {
                _networking.Nics.AddRange(e.NewItems.OfType<Nic>());
            }

            // Any change to the NIC view model collection marks the document as having unsaved
            // changes.
            Commands.UnsavedChanges.Execute(null);
        }
        #endregion

        #region Command Properties
        private ICommand _addNicCommand;

        public ICommand AddNicCommand
        {
            // Each command is created on first access and cached, so bindings always get the same
            // instance.
            get { return _addNicCommand ?? (_addNicCommand = new ActionCommand(AddNicViewModel)); }
        }

        private ICommand _removeNicCommand;

        public ICommand RemoveNicCommand
        {
            get { return _removeNicCommand ?? (_removeNicCommand = new ParameterCommand(RemoveNicViewModel)); }
        }

        private ICommand _editNicCommand;

        public ICommand EditNicCommand
        {
            get { return _editNicCommand ?? (_editNicCommand = new ParameterCommand(EditNic)); }
        }

        private ICommand _stopEditingNicCommand;

        public ICommand StopEditingNicCommand
        {
            get { return _stopEditingNicCommand ?? (_stopEditingNicCommand = new ActionCommand(StopEditingNic)); }
        }

        private ICommand _setIpFromHostFileCommand;

        public ICommand SetIpFromHostFileCommand
        {
            get { return _setIpFromHostFileCommand ?? (_setIpFromHostFileCommand = new ParameterCommand(SetIpFromHostFile)); }
        }

        private ICommand _refreshNetworkDropdownsCommand;

        public ICommand RefreshNetworkDropdownsCommand
        {
            get { return _refreshNetworkDropdownsCommand ?? (_refreshNetworkDropdownsCommand = new ActionCommand(RefreshNetworkDropdowns)); }
        }

        #endregion

        #region Commands

        private void AddNicViewModel()
        {
            //Check if this NIC setting is under VirtualSwitch (store controller only)
            if (StoreControllerUtility.isVSExist && !StoreControllerUtility.isVSCreated)
            {
                // Only a Yes result, labelled OK on the dialog, goes on to add the NIC; Cancel
                // leaves both lists unchanged.
                MessageBoxResult result = ShowYesNoQuestion("Important Information", "Please build Virtual Switch plugin first in order to perform Networking.", "OK", "Cancel");
                if (result == MessageBoxResult.Yes)// OK
                {
                    //AddNewNic.
                    var order = _nicViewModels.Any() ? (_nicViewModels.Max(nic => nic.OrderNumber) + 1) : 1;
                    // The new number is the highest OrderNumber plus one, or 1 when there are no
                    // NICs. For example, orders 1, 2 and 5 give 6; gaps are not reused.
                    var newNic = new Nic() { Number = order };
                    _networking.Nics.Add(newNic);
                    var nicViewModel = new NicViewModel(newNic);
                    _nicViewModels.Add(nicViewModel);
                    // this might not be needed
                    OnPropertyChanged(() => NicViewModelList);
                }
            }
            else
            {
                // new nic - set order number
                var order = _nicViewModels.Any() ? (_nicViewModels.Max(nic => nic.OrderNumber) + 1) : 1;

                // Create Nic & NicViewModel and add to list
                var newNic = new Nic() { Number = order };
                _networking.Nics.Add(newNic);
                var nicViewModel = new NicViewModel(newNic);
                // Adding to the observable collection raises CollectionChanged, which runs
                // OnUiCollectionUpdate and marks unsaved changes.
                _nicViewModels.Add(nicViewModel);

                // this might not be needed
                OnPropertyChanged(() => NicViewModelList);
            }

        }
        private void EditNic(object sender)
        {
            var nicViewModel = sender as NicViewModel;

            if (nicViewModel != null)
            {
                // The SelectedNic setter also raises IsNicSelected, which switches the view into
                // editing this NIC.
                SelectedNic = nicViewModel;
            }
            else
            {
                _log.WarnFormat("Tried to edit something from the NIC list that wasn't a Nic object.");
            }
        }

        private void StopEditingNic()
        {
            // Clearing the selection makes IsNicSelected false and ends edit mode.
            SelectedNic = null;

            // this might not be needed (I'm not using it but had in add)
            OnPropertyChanged(() => NicViewModelList);
        }

        private void RemoveNicViewModel(object sender)
        {
            var nicViewModel = sender as NicViewModel;

            if (nicViewModel != null)
            {
                // Finds the model entry by matching Number to the view model's OrderNumber, so
                // this depends on order numbers being unique within the list.
                var nic = _networking.Nics.FirstOrDefault(n => n.Number == nicViewModel.OrderNumber);
                _networking.Nics.Remove(nic);
                // Removing the view model raises a Remove change, which runs OnUiCollectionUpdate
                // and marks unsaved changes.
                _nicViewModels.Remove(nicViewModel);
            }
            else
            {
                _log.WarnFormat("Tried to remove something from the NIC list that wasn't a Nic object.");
            }

            // this might not be needed (I'm not using it but had in add)
            OnPropertyChanged(() => NicViewModelList);
        }

        private void SetIpFromHostFile(object sender)
        {
            var currentWorkingDir = CurrentWorkingDirectoryUtility.GetWorkingDirectory();
            var selectedNic = sender as NicViewModel;

            if (selectedNic != null)
            {
                // Falls back to the C drive root when the working directory does not exist.
                var workingFolder = Directory.Exists(currentWorkingDir) ? currentWorkingDir : @"C:\";
                var ipResult = FileDialogUtility.ReadIpFromHostFileByComputerName(ComputerName, workingFolder);

                if (ipResult.Success)
                {
                    // A successful read that returns a blank IP leaves the address unchanged. Only
                    // a failed read shows a warning, with the utility's error message.
                    if (!String.IsNullOrWhiteSpace(ipResult.Data))
                    {
                        // Matches by reference, so a NIC view model that is no longer in the list
                        // is not updated.
                        var viewModel = _nicViewModels.FirstOrDefault(nic => nic == selectedNic);

                        if (viewModel != null)
                            viewModel.IpAddress = ipResult.Data;
                    }
                }
                else
                {
                    ShowWarning("Could not set IP", ipResult.ErrorMessage);
                }
            }
            else
            {
                _log.WarnFormat("Tried to invoke 'read IP from host file' command for something that wasn't a NIC viewmodel.");
            }
        }

        private async void RefreshNetworkDropdowns()
        {

            // IsRefreshing stays true from here until after the delay, so the UI can show a busy
            // indicator.
            IsRefreshing = true;
            // get list of network adapters on the device
            ObservableCollection<NetworkAdaptorViewModel> networkAdaptorList = NetworkAdaptorUtility.GetCurrentNetworkAdaptorList();
            // Replaces the whole adapter collection rather than editing it. This drops earlier
            // placeholders, and the rematch below rebuilds them.
            NetworkAdaptorCardList = networkAdaptorList;
            SetSelectedNetworkAdaptors();


            // Delay for smooth animation
            await Task.Delay(200);
            // Because the method is async void, this line runs after the 200 ms delay. Callers
            // cannot await the refresh.
            IsRefreshing = false;

        }

        #endregion

        #region methods for IDataErrorInfo

        private void CheckForErrors()
        {
            // While the page is hidden no check is made, and HasUiErrors keeps its previous value.
            if (IsVisible == false) return;

            // Any single NIC with UI errors flags the whole plugin; only when none have errors is
            // the flag cleared.
            if (NicViewModelList.Any(nic => nic.HasUiErrors))
            {
                HasUiErrors = true;
                return;
            }
            HasUiErrors = false;
        }
        #endregion
    }
}
