/*
 * Backs an operating-system settings page by exposing one OperatingSystem data object as bindable
 * properties. Each edit is written straight into that object, and change notifications are raised
 * for the bound value and any flags that depend on it. The constructor loads the machine's
 * monitors, wraps every saved Screen in a DisplaySettingsViewModel, picks a power plan and matches
 * saved screens to detected monitors before the first error check. Add, edit, remove and
 * stop-editing commands work on the screen list and selection, while the IDataErrorInfo indexer
 * recomputes the KMS error flags. CheckForErrors folds all error flags and each screen's own
 * errors into HasUiErrors after each of these changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Dropdown;
using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using Microsoft.Win32;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.ViewModels
{
    using Shared = BribeRix.Provisioning.Portable.Core.Xml.Shared;
    using OperatingSystem = BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml.OperatingSystem;

    public class OperatingSystemViewModel : PluginViewModelBase, IDataErrorInfo
    {
  readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// The model every property reads and writes; the field is readonly, so every edit lands in the
    /// object passed to the constructor.
    /// </summary>
    private readonly OperatingSystem _operatingSystem;
        private readonly PowermodeDropdown _powermodeDropdown;
        private readonly Shared _sharedData;
        private ObservableCollection<DisplaySettingsViewModel> _displaySettingsViewModels;
        private bool _kmsPortError;
        private bool _kmsServerError;
        private ObservableCollection<DisplayAdaptorViewModel> _monitorList;
        private DisplaySettingsViewModel _selectedDisplaySettings;
        private bool _windowsKeyError;
        /// <summary>
        /// Keeps its last value when the registry key or product name is missing, so HideForServer
        /// then returns false or whatever an earlier read found.
        /// </summary>
        private bool _hideForServer;

        public string ScreensaverPath
        {
            get => _operatingSystem.ScreenSaver.ScreenSaverPath;
            set
            {
                _operatingSystem.ScreenSaver.ScreenSaverPath = value;
                OnPropertyChanged(() => ScreensaverPath);
                // IsScreensaverOnDevice depends on the path, so it is re-announced here so that
                // bindings check the file again.
                OnPropertyChanged(() => IsScreensaverOnDevice);
            }
        }

        public bool IsScreensaverOnDevice
        {
            get
            {
                // Checks the disk on each read, so a path that was valid when saved but has since
                // been deleted gives false, as does an empty path.
                if (string.IsNullOrEmpty(_operatingSystem.ScreenSaver.ScreenSaverPath) ||
                    !System.IO.File.Exists(_operatingSystem.ScreenSaver.ScreenSaverPath))
                    return false;

                return true;
            }
        }

        public int ScreenSaverTimeout
        {
            get => _operatingSystem.ScreenSaver.ScreenSaverTimeout;
            set
            {
                _operatingSystem.ScreenSaver.ScreenSaverTimeout = value;
                OnPropertyChanged(() => ScreenSaverTimeout);
            }
        }

        public string WallpaperPath
        {
            get => _operatingSystem.Wallpaper.WallpaperPath;
            set
            {
                _operatingSystem.Wallpaper.WallpaperPath = value;
                OnPropertyChanged(() => WallpaperPath);
                // Re-announced for the same reason as IsScreensaverOnDevice: the file check
                // depends on the new path.
                OnPropertyChanged(() => IsWallpaperOnDevice);
            }
        }

        public bool IsWallpaperOnDevice
        {
            get
            {
                if (string.IsNullOrEmpty(_operatingSystem.Wallpaper.WallpaperPath) ||
                    !System.IO.File.Exists(_operatingSystem.Wallpaper.WallpaperPath))
                    return false;

                return true;
            }
        }

        public List<DropDownItem> TypeList => _powermodeDropdown.Items;

        public DropDownItem SelectedPowerSchemeType
        {
            // Uses ordinal, case-sensitive equality, unlike the case-insensitive checks in
            // ChooseDefaultPowerPlan; no matching item yields null.
            get => _powermodeDropdown.Items.FirstOrDefault(m => m.Value == _operatingSystem.PowerScheme.Scheme);
            set
            {
                // Null is ignored so that clearing the selection never wipes the stored scheme.
                if (value == null) return;

                _operatingSystem.PowerScheme.Scheme = value.Value;
                OnPropertyChanged(() => SelectedPowerSchemeType);
            }
        }

        public ObservableCollection<DisplaySettingsViewModel> DisplaySettings
        {
            get => _displaySettingsViewModels;

            set
            {
                _displaySettingsViewModels = value;
                OnPropertyChanged(() => DisplaySettings);
            }
        }

        /// <summary>
        /// Rebuilt from the system's time zones on every read, sorted by StandardName and listing
        /// StandardName rather than Id.
        /// </summary>
        public List<string> TimeZoneList => TimeZoneInfo.GetSystemTimeZones().OrderBy(timezone => timezone.StandardName)
            .Select(timezone => timezone.StandardName).ToList();

        public string SelectedTimeZone
        {
            get
            {
                // Reading fills an empty or whitespace name with the first name in the sorted list
                // and writes it into the model; if the system lists no zones it becomes null.
                if (string.IsNullOrWhiteSpace(_operatingSystem.TimeZone.Name))
                    _operatingSystem.TimeZone.Name = TimeZoneList.FirstOrDefault();
                return _operatingSystem.TimeZone.Name;
            }
            set
            {
                _operatingSystem.TimeZone.Name = value;
                OnPropertyChanged(() => SelectedTimeZone);
            }
        }

        public bool AutomaticallyAdjustForDaylightSavings
        {
            // Inverts the model's disable flag, so true here means DisableDaylightSavings is
            // false.
            get => !_operatingSystem.TimeZone.DisableDaylightSavings;
            set
            {
                _operatingSystem.TimeZone.DisableDaylightSavings = !value;
                OnPropertyChanged(() => AutomaticallyAdjustForDaylightSavings);
            }
        }

        /// <summary>
        /// Plain pass-through with no change notification; UseKms re-announces it when KMS is
        /// toggled.
        /// </summary>
        public string WindowsKey
        {
            get => _operatingSystem.Activation.WindowsActivationKey;
            set => _operatingSystem.Activation.WindowsActivationKey = value;
        }

        /// <summary>
        /// No notification on set; its error flag is refreshed through the indexer when a binding
        /// queries it with this property name.
        /// </summary>
        public string KmsServer
        {
            get => _operatingSystem.Activation.KmsServer;
            set => _operatingSystem.Activation.KmsServer = value;
        }

        public string KmsPort
        {
            get => _operatingSystem.Activation.KmsPort;
            set => _operatingSystem.Activation.KmsPort = value;
        }

        public DisplaySettingsViewModel SelectedDisplaySettings
        {
            get => _selectedDisplaySettings;
            set
            {
                _selectedDisplaySettings = value;
                OnPropertyChanged(() => SelectedDisplaySettings);
                // IsScreenSelected derives from the selection, so it is re-announced together with
                // it.
                OnPropertyChanged(() => IsScreenSelected);
            }
        }

        public bool IsScreenSelected => SelectedDisplaySettings != null;

        public bool EnablingVNC
        {
            get => _operatingSystem.EnableVNC;
            set
            {
                _operatingSystem.EnableVNC = value;
                OnPropertyChanged(() => EnablingVNC);
            }
        }

        public bool HideForServer
        {
            get
            {
                // Reads ProductName from the registry on every get; only an exact match of one
                // product name string gives false, and any other readable name gives true.
                var localMachineOperatingSystem = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                if (localMachineOperatingSystem != null)
                {
                    var productName = localMachineOperatingSystem.GetValue("ProductName");
                    if (productName != null)
                    {
                        var productVersion = productName.ToString();
                        if (productVersion == "Windows Server 2016 Standard")
                        {
                            _hideForServer = false;
                        }
                        else
                        {
                            _hideForServer = true;
                        }
                    }
                }
                return _hideForServer;
            }

        }

        public bool UseKms
        {
            get => _operatingSystem.Activation.UseKms;
            set
            {
                _operatingSystem.Activation.UseKms = value;

                // Turning KMS off empties server and port so no stale values remain in the model.
                if (!_operatingSystem.Activation.UseKms)
                {
                    _operatingSystem.Activation.KmsPort = string.Empty;
                    _operatingSystem.Activation.KmsServer = string.Empty;
                    OnPropertyChanged(() => KmsPort);
                    OnPropertyChanged(() => KmsServer);
                }

                // Re-announces every activation field, so bindings read them again and query the
                // indexer; when KMS is off, server and port are announced twice.
                OnPropertyChanged(() => UseKms);
                OnPropertyChanged(() => WindowsKey);
                OnPropertyChanged(() => KmsServer);
                OnPropertyChanged(() => KmsPort);

                // With KMS on, an empty field sets its flag but a filled one leaves any earlier
                // flag as it was; with KMS off both flags are cleared.
                if (_operatingSystem.Activation.UseKms)
                {
                    if (string.IsNullOrEmpty(KmsServer)) KmsServerError = true;

                    if (string.IsNullOrEmpty(KmsPort)) KmsPortError = true;
                }
                else
                {
                    KmsServerError = false;
                    KmsPortError = false;
                }

                OnPropertyChanged(() => KmsServerError);
                OnPropertyChanged(() => KmsPortError);
            }
        }

        public bool WindowsKeyError
        {
            get { return _windowsKeyError; }
            set
            {
                _windowsKeyError = value;
                OnPropertyChanged(() => WindowsKeyError);
            }
        }

        public bool KmsServerError
        {
            get { return _kmsServerError; }
            set
            {
                _kmsServerError = value;
                OnPropertyChanged(() => KmsServerError);
            }
        }

        public bool KmsPortError
        {
            get { return _kmsPortError; }
            set
            {
                _kmsPortError = value;
                OnPropertyChanged(() => KmsPortError);
            }
        }

        public ObservableCollection<DisplayAdaptorViewModel> MonitorList
        {
            get => _monitorList;

            set
            {
                _monitorList = value;
                OnPropertyChanged(() => MonitorList);
            }
        }

        public OperatingSystemViewModel(OperatingSystem operatingSystem, Shared sharedData)
        {
            _sharedData = sharedData;
            _operatingSystem = operatingSystem;
            // Monitors detected on this machine; saved screens naming absent monitors are appended
            // to it later.
            _monitorList = PrimaryScreenResolution.GetAllMonitors();
            _displaySettingsViewModels =
                new ObservableCollection<DisplaySettingsViewModel>(_operatingSystem.Screens.Select(
                    screen => new DisplaySettingsViewModel(screen)));

            // Subscribed after the initial fill, so building the list from saved screens does not
            // write back into the model.
            _displaySettingsViewModels.CollectionChanged += OnUiCollectionUpdate;

            _powermodeDropdown = new PowermodeDropdown();
            // Writes the chosen plan into the model at once, so a missing or unknown scheme is
            // replaced before any binding reads it.
            _operatingSystem.PowerScheme.Scheme = ChooseDefaultPowerPlan();

            // Must run after both MonitorList and the screen view models exist, since it matches
            // one against the other.
            SetSelectedDisplayAdaptors();
            // Computes HasUiErrors from the starting flags and each screen's own errors.
            CheckForErrors();
        }

        /// <summary>
        /// Links each screen to a monitor by name. A name found in MonitorList selects that entry;
        /// a non-empty name that is not found gets a placeholder marked not on device and labelled
        /// with the name plus " - Not found". An empty name keeps its current SelectedMonitor. In
        /// both not-found cases the screen's monitor is appended to MonitorList so the selection
        /// can be shown.
        /// </summary>
        private void SetSelectedDisplayAdaptors()
        {
            foreach (var monitor in _displaySettingsViewModels)
            {
                if (!MonitorList.Select(m => m.MonitorName).Contains(monitor.InterfaceName))
                {
                    if (monitor.InterfaceName != string.Empty)
                        monitor.SelectedMonitor = new DisplayAdaptorViewModel
                        {
                            IsMonitorOnDevice = false,
                            MonitorDisplayName = $"{monitor.InterfaceName} - Not found",
                            MonitorName = monitor.InterfaceName
                        };

                    MonitorList.Add(monitor.SelectedMonitor);
                }
                else
                    monitor.SelectedMonitor = MonitorList.FirstOrDefault(m => m.MonitorName == monitor.InterfaceName);
            }
        }

        /// <summary>
        /// Keeps the stored scheme when it matches a dropdown value ignoring case. Otherwise it
        /// tries, in order: a fixed GUID value, the first item whose display name contains a fixed
        /// substring, then the first item. With no items it logs a warning and returns an empty
        /// string.
        /// </summary>
        private string ChooseDefaultPowerPlan()
        {
            if (!string.IsNullOrWhiteSpace(_operatingSystem.PowerScheme.Scheme) &&
                _powermodeDropdown.Items.Any(
                    p => string.Equals(p.Value, _operatingSystem.PowerScheme.Scheme, StringComparison.OrdinalIgnoreCase)))
                return _operatingSystem.PowerScheme.Scheme;

            var defaultPowerSchemeDropdownItem =
                _powermodeDropdown.Items.FirstOrDefault(p =>
                    string.Equals(p.Value, "afd98703-378a-4b5d-8cbc-b74d05b149e6", StringComparison.OrdinalIgnoreCase));
            if (defaultPowerSchemeDropdownItem != null)
                return defaultPowerSchemeDropdownItem.Value;
            defaultPowerSchemeDropdownItem =
                _powermodeDropdown.Items.FirstOrDefault(p => p.DisplayName.Contains("McDonald"));
            if (defaultPowerSchemeDropdownItem != null)
                return defaultPowerSchemeDropdownItem.Value;

            defaultPowerSchemeDropdownItem = _powermodeDropdown.Items.FirstOrDefault();

            if (defaultPowerSchemeDropdownItem != null)
                return defaultPowerSchemeDropdownItem.Value;

            _log.WarnFormat("No power plans available!");
            return string.Empty;
        }

        #region Commands

        private ICommand _addScreenCommand;
        private ICommand _editScreenCommand;
        private ICommand _removeScreenCommand;
        private ICommand _stopEditingScreenCommand;


        private void AddScreen()
        {
            // A blank Screen goes into both the view-model list and the model list, then errors
            // are rechecked so the new entry's own HasUiErrors counts.
            var screen = new Screen();
            var screenResolutionViewModel = new DisplaySettingsViewModel(screen);

            _displaySettingsViewModels.Add(screenResolutionViewModel);
            _operatingSystem.Screens.Add(screen);

            CheckForErrors();
        }

        private void RemoveScreen(object sender)
        {
            var screenResolutionViewModel = sender as DisplaySettingsViewModel;
            if (screenResolutionViewModel != null)
            {
                // Matches the model screen by ScreenName, so with duplicate names the first match
                // is removed; if none matches, Remove receives null and removes nothing.
                var screenToRemove =
                    _operatingSystem.Screens.FirstOrDefault(n => n.ScreenName == screenResolutionViewModel.ScreenName);
                _operatingSystem.Screens.Remove(screenToRemove);
                _displaySettingsViewModels.Remove(screenResolutionViewModel);
            }
            else
            {
                _log.Warn("Tried to remove something from the Screens list that wasn't a Screens object.");
            }

            CheckForErrors();
        }

        private void EditScreen(object sender)
        {
            var screenResolutionViewModel = sender as DisplaySettingsViewModel;
            if (screenResolutionViewModel != null)
            {
                // Selecting the screen opens it for editing through SelectedDisplaySettings and
                // IsScreenSelected; a parameter of the wrong type only logs.
                SelectedDisplaySettings = screenResolutionViewModel;
            }
            else
            {
                _log.WarnFormat(
                    "Tried to edit something from the screen resolution list that wasn't a DisplaySettingsViewModel object.");
            }

            CheckForErrors();
        }

        private void StopEditingScreen()
        {
            // Clearing the selection makes IsScreenSelected false.
            SelectedDisplaySettings = null;

            CheckForErrors();
        }

        private void OnUiCollectionUpdate(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Mirrors list changes into the model: a Remove action drops every model screen
            // contained in the old items, and any other action adds the new items that are Screen
            // instances.
            if (e.Action == NotifyCollectionChangedAction.Remove)
                _operatingSystem.Screens.RemoveAll(screen => e.OldItems.Contains(screen));
            else
                _operatingSystem.Screens.AddRange(e.NewItems.OfType<Screen>());
        }

        public ICommand AddScreenCommand
        {
            // Each command is created on first read and cached in its field, so bindings always
            // get the same instance.
            get { return _addScreenCommand ?? (_addScreenCommand = new ActionCommand(AddScreen)); }
        }

        public ICommand RemoveScreenCommand
        {
            get
            {
                return _removeScreenCommand ?? (_removeScreenCommand = new ParameterCommand((RemoveScreen)));
            }
        }

        public ICommand EditScreenCommand
        {
            get
            {
                return _editScreenCommand ?? (_editScreenCommand = new ParameterCommand((EditScreen)));
            }
        }

        /// <summary>
        /// Exposed under this name; it runs StopEditingScreen, which clears the screen selection.
        /// </summary>
        public ICommand StopEditingNicCommand
        {
            get { return _stopEditingScreenCommand ?? (_stopEditingScreenCommand = new ActionCommand(StopEditingScreen)); }
        }
        #endregion Commands

        #region IDataErrorInfo Members

        public string this[string dataFieldName]
        {
            get
            {
                // Only KmsServer and KmsPort are checked: the flag becomes true when KMS is on and
                // the field is empty, otherwise false. Every other name just reruns
                // CheckForErrors.
                switch (dataFieldName)
                {
                    case "KmsServer":
                        if (!UseKms)
                            KmsServerError = false;
                        else
                            if (string.IsNullOrEmpty(KmsServer))
                            KmsServerError = true;
                        else
                            KmsServerError = false;
                        break;

                    case "KmsPort":
                        if (!UseKms)
                            KmsPortError = false;
                        else
                            if (string.IsNullOrEmpty(KmsPort))
                            KmsPortError = true;
                        else
                            KmsPortError = false;
                        break;
                }

                CheckForErrors();
                // Always empty, so errors reach the page through the flags and HasUiErrors rather
                // than message text.
                return string.Empty;
            }
        }

   
        public string Error { get; private set; }

        #endregion // IDataErrorInfo Members

        private void CheckForErrors()
        {
            // HasUiErrors, inherited from the base class, is true if any of the three flags is set
            // or any screen reports errors; an empty screen list adds nothing.
            if (WindowsKeyError || KmsServerError || KmsPortError || _displaySettingsViewModels.Any(display => display.HasUiErrors))
                HasUiErrors = true;
            else
                HasUiErrors = false;
        }
    }
}
