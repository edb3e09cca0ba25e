/*
 * Backs the provisioning start screen, offering sidebar buttons to create a profile, browse for
 * one, or pick a default one, plus a list of recently opened profiles. Each load path ends in
 * LoadProfile(string), which adds the path to the recent list on a background task and passes it
 * to the main window view model through ProfileSelected. The default path picks a file in the
 * Profiles folder under the working directory from the Windows product name and a device type
 * value read from the registry. Failures are mostly logged and reported through ShowError rather
 * than thrown to the caller.
 */
using log4net;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.UI.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Threading;
using BribeRix.Provisioning.Windows.Shared;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public class NewStartViewModel : ViewModelBase
        {
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ObservableCollection<SidebarButtonViewModel> _sidebarButtons;
        private readonly NewWindowViewModel _mainViewModel;
        private readonly MarketDataViewModel _marketDataViewModel;
        public SettingsMenuViewModel SettingsMenuViewModel { get; private set; }
        /// <summary>
        /// Shared by the RecentProfiles getter and by the background tasks that add or remove
        /// entries and save the list.
        /// </summary>
        private readonly RecentProfilesList _recentProfiles = new RecentProfilesList();
        //Used for checking OSVersion and checking Device Type in order to decide which default profile needs to be loaded on Click of Standard Image
        private String strKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\XPeStaging\XPeImage";

        /// <summary>
        /// Creating this view model turns the main window's sidebar on as a side effect, and each
        /// sidebar command captures this instance.
        /// </summary>
        public NewStartViewModel(NewWindowViewModel mainViewModel, MarketDataViewModel marketDataViewModel)

            {
            SettingsMenuViewModel = new SettingsMenuViewModel();
            this._mainViewModel = mainViewModel;
            this._mainViewModel.ShowSidebar = true;
            this._marketDataViewModel = marketDataViewModel;
            _sidebarButtons = new ObservableCollection<SidebarButtonViewModel>
            {
                new SidebarButtonViewModel{Text = "New profile...", TextIcon = "\xf067", OnClick = new ActionCommand(() => NewProfile())},
                new SidebarButtonViewModel{Text = "Load profile...", TextIcon = "\xf07c", OnClick = new ActionCommand(() => LoadProfile())},
                new SidebarButtonViewModel{Text = "Default profile...", TextIcon = "\xf15b", OnClick = new ActionCommand(() => LoadDefaultProfile())}
            };
        }

        public ObservableCollection<SidebarButtonViewModel> SidebarButtons
            {
            get
                {
                return _sidebarButtons;
                }
            }

        public IEnumerable<ProfileButtonViewModel> RecentProfiles
            {
            get
                {
                // Builds a fresh list of button view models on every read, each command capturing
                // its own filename, so a property change notification makes bindings rebuild the
                // buttons and look up the icons again.
                return _recentProfiles.Profiles.Select(filename => new ProfileButtonViewModel {Filename = filename, Text = Path.GetFileName(filename), OnClick = new ActionCommand(() => LoadProfileFromRecentList(filename)), ImageSource = _marketDataViewModel.LookUpProfileIcon(filename) }).ToList();
                }
            }

        private void LoadDefaultProfile()
            {
            //Get Current Working Directory
            string profilesFolder = BribeRix.Provisioning.Windows.Shared.Util.CurrentWorkingDirectoryUtility.GetWorkingDirectory();

            profilesFolder = Path.Combine(profilesFolder, "Profiles");

            // If the key is absent the coalesce turns the null into an empty string, so the device
            // type then plays no part and only the product name decides.
            string strDeviceType = (Microsoft.Win32.Registry.GetValue(strKey, "Device Type", string.Empty) ?? string.Empty).ToString();
            try
                {
                RegistryKey reg_Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                if (null != reg_Key)
                    {
                    Object value = reg_Key.GetValue("ProductName");
                    if (null != value)
                        {
                        string strOperatingSystemVersion = value.ToString();
                        string strFileName;
                        // The server check comes first, so the server product name gets CMS even
                        // when the device type is 11. Example: product name Windows 10 Enterprise
                        // with device type 11 gives Windows Tablet.xml, and the same name with any
                        // other device type gives Windows POS.xml.
                        if (strOperatingSystemVersion == @"Windows Server 2016 Standard")
                            {
                            strFileName = "Cloud Managed Server (CMS).xml";
                            }
                        else if (strOperatingSystemVersion == @"Windows Embedded 8.1 Industry Pro" || strDeviceType == @"11")
                            {
                            strFileName = "Windows Tablet.xml";
                            }
                        else
                            strFileName = "Windows POS.xml";
                        string strPath = Path.Combine(profilesFolder, strFileName);
                        // The chosen file is not checked for existence here; it goes straight to
                        // the common load path.
                        LoadProfile(strPath);
                        }
                    }
                }
            catch (Exception)
                {

                }

            }
        /// <summary>
        /// Delegates creation to the main view model and turns any exception into a log entry and
        /// an error message.
        /// </summary>
        private void NewProfile()
            {
            try
                {
                _mainViewModel.NewProfile();
                }
            catch (Exception ex)
                {
                _log.ErrorFormat("Exception creating new profile: {0}", ex);
                ShowError("Could not create profile", "Error creating new profile.");
                }
            }

        private void LoadProfileFromRecentList(string profilePath)
            {
            try
                {
                // A missing file is never loaded; the user may remove it from the list, and the
                // method returns whichever answer is given.
                if (!File.Exists(profilePath))
                    {
                    var result = ShowYesNoQuestion("Could not find profile",
                        String.Format("{0} could not be found. Would you like to remove this item from the recent profiles list?",
                            Path.GetFileName(profilePath)), "Yes", "No");
                    if (result == MessageBoxResult.Yes)
                        {
                        // The remove-and-save runs on a worker thread, then calls
                        // RefreshRecentProfiles through Dispatcher.CurrentDispatcher.
                        Task.Run(() =>
                        {
                            _recentProfiles.RemoveAndSave(profilePath);
                            Dispatcher.CurrentDispatcher.Invoke(RefreshRecentProfiles);
                        });                            
                        }


                    return;
                    }

                LoadProfile(profilePath);
                }
            catch (Exception ex)
                {
                _log.ErrorFormat("Exception loading profile: {0}", ex);
                ShowError("Could not load profile", "Unexpected error loading the profile.");
                }
            }



        /// <summary>
        /// Raises the change notification for RecentProfiles so its getter is read again.
        /// </summary>
        private void RefreshRecentProfiles()
            {
            OnPropertyChanged(() => RecentProfiles);
            }

        private void LoadProfile(string profilePath)
            {
            try
                {
                _log.InfoFormat("Loading profile {0}.", profilePath);
                // The add-and-save task is not awaited, so ProfileSelected runs at once and the
                // catch below covers only the logging and ProfileSelected.
                Task.Run(() => _recentProfiles.AddAndSave(profilePath));
                _mainViewModel.ProfileSelected(profilePath);
                }
            catch (Exception ex)
                {
                _log.ErrorFormat("Exception loading profile: {0}", ex);
                ShowError("Could not load profile", "Unexpected error loading the profile.");
                }
            }

        private void LoadProfile()
            {
            try
                {

                //Get Current Working Directory
                string profilesFolder = BribeRix.Provisioning.Windows.Shared.Util.CurrentWorkingDirectoryUtility.GetWorkingDirectory();

                profilesFolder = Path.Combine(profilesFolder, "Profiles");
                // Opens the file dialog filtered to XML and starting in the Profiles folder; a
                // null, empty or whitespace result loads nothing.
                string fileName = FileDialogUtility.OpenFile("Provisioning Profiles|*.xml", profilesFolder, ".xml");

                if (!String.IsNullOrWhiteSpace(fileName))
                    {
                    LoadProfile(fileName);
                    }
                }
            catch (Exception ex)
                {
                _log.ErrorFormat("Exception after loading profile: {0}", ex);
                ShowError("Could not load profile", "Unexpected error loading the profile.");
                }
            }
        }


    }
