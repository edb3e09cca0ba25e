/*
 * Builds the list of installer files offered for provisioning from a primary and a backup
 * location, merges it with the applications saved in the profile, and writes the chosen, ordered
 * selection back into that profile. The constructor turns credential use on when saved credentials
 * exist, then starts RepopulateApplications. That method resolves the <SERVER> placeholder against
 * the store controller IP, prepares credentials, and lists both locations concurrently through a
 * provider chosen by URL scheme. It then merges the results with saved entries and renumbers them.
 * RefreshModel copies the items marked for install back into the profile, after a repopulation and
 * whenever AppSelectedCommand runs. Directory and credential properties read and write the profile
 * object directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using log4net;
using BribeRix.Provisioning.Windows.Plugins.Applications.Xml;
using BribeRix.Provisioning.Windows.Shared.Common;
using static BribeRix.Provisioning.Windows.Shared.Common.Commands;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using MSPResult = BribeRix.Provisioning.Portable.Core.Result<string[]>;
using MSPShared = BribeRix.Provisioning.Portable.Core.Xml.Shared;

namespace BribeRix.Provisioning.Windows.Plugins.Applications.ViewModels
{
    public class ApplicationsViewModel : PluginViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Token that ResolvePath replaces in directory paths with the store controller IP, so a
        /// path written as "\\&lt;SERVER&gt;\apps" points at whatever controller the shared
        /// settings name.
        /// </summary>
        private const string SERVER_PARAMETER = @"<SERVER>";
        /// <summary>
        /// Profile object given to the constructor; edits made through the properties and
        /// RefreshModel change it in place.
        /// </summary>
        private readonly Xml.Applications _applications;
        /// <summary>
        /// Shared settings; this class reads only StoreControllerIp from them.
        /// </summary>
        private readonly MSPShared _shared;

        private static readonly ILog _log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool _backupUnreachable;
        private bool _primaryUnreachable;
        private ApplicationViewModel _selectedApp;
        /// <summary>
        /// True only while paths and credentials are being prepared; it is cleared again before the
        /// network listing starts.
        /// </summary>
        private bool _checkingApplicationDirectories;
        private ApplicationProvider _provider;

        //Raw Commands
        private ICommand _appSelectedCommand;
        /// <summary>
        /// Each command is created on the first read of its property and the same instance is
        /// returned afterwards.
        /// </summary>
        private ICommand _addApplicationCommand;
        private ICommand _browseBackupCommand;
        private ICommand _browsePrimaryCommand;
        private ICommand _upCommand;
        private ICommand _downCommand;
        private ICommand _refreshCommand;

        /// <summary>
        /// Providers are asked to list only files with these extensions.
        /// </summary>
        private static readonly string[] InstallerFileExtensions = { ".exe", ".msi", ".bat", ".ps1" };

        #region Properties

        public ObservableCollection<ApplicationViewModel> Applications { get; set; }

        /// <summary>
        /// The SelectedApplication setter raises a change notification for this derived value as
        /// well.
        /// </summary>
        public bool IsApplicationSelected => _selectedApp != null;

        public ApplicationViewModel SelectedApplication
        {
            get { return _selectedApp; }
            set
            {
                _selectedApp = value;
                OnPropertyChanged(() => SelectedApplication);
                OnPropertyChanged(() => IsApplicationSelected);
            }
        }

        /// <summary>
        /// Setting a directory updates the profile and notifies the view, but does not list the new
        /// location; listing happens only in the constructor or through RefreshApplicationsCommand.
        /// </summary>
        public string PrimaryDirectory
        {
            get
            {
                return _applications.Directories.Primary;
            }
            set
            {
                _applications.Directories.Primary = value;

                OnPropertyChanged(() => PrimaryDirectory);
                OnPropertyChanged(() => Applications);
            }
        }

        public string BackupDirectory
        {
            get
            {
                return _applications.Directories.Backup;
            }
            set
            {
                _applications.Directories.Backup = value;

                OnPropertyChanged(() => BackupDirectory);
                OnPropertyChanged(() => Applications);
            }
        }

        public bool PrimaryUnreachable
        {
            get { return _primaryUnreachable; }
            set
            {
                _primaryUnreachable = value;

                OnPropertyChanged(() => PrimaryUnreachable);
            }
        }

        public bool BackupUnreachable
        {
            get { return _backupUnreachable; }
            set
            {
                _backupUnreachable = value;

                OnPropertyChanged(() => BackupUnreachable);
            }
        }

        #region Credentials

        public string PrimaryUserName
        {
            get { return _applications.PrimaryCredentials.UserName; }
            set
            {
                _applications.PrimaryCredentials.UserName = value;

                OnPropertyChanged(() => PrimaryUserName);
            }
        }

        /// <summary>
        /// Assigning a password from the UI marks it as plaintext, so GetCredentials will not try
        /// to decrypt the new value.
        /// </summary>
        public string PrimaryPassword
        {
            get { return _applications.PrimaryCredentials.Password; }
            set
            {
                _applications.PrimaryCredentials.Password = value;
                _applications.PrimaryCredentials.IsPasswordEncrypted = false;

                OnPropertyChanged(() => PrimaryPassword);
            }
        }

        public string BackupUserName
        {
            get { return _applications.BackupCredentials.UserName; }
            set
            {
                _applications.BackupCredentials.UserName = value;

                OnPropertyChanged(() => BackupUserName);
            }
        }

        public string BackupPassword
        {
            get { return _applications.BackupCredentials.Password; }
            set
            {
                _applications.BackupCredentials.Password = value;
                _applications.BackupCredentials.IsPasswordEncrypted = false;

                OnPropertyChanged(() => BackupPassword);
            }
        }

        public bool CheckingApplicationDirectories
        {
            get { return _checkingApplicationDirectories; }
            set
            {
                _checkingApplicationDirectories = value;

                OnPropertyChanged(() => CheckingApplicationDirectories);
            }
        }

        /// <summary>
        /// Turning credentials off erases the saved user name and password in the profile, so
        /// turning them back on starts from blank fields; the extra notifications let the view
        /// clear those fields.
        /// </summary>
        public bool UseCredentialsPrimary
        {
            get
            {
                return _applications.UseCredentialsWithPrimary;
            }
            set
            {
                _applications.UseCredentialsWithPrimary = value;
                if (!_applications.UseCredentialsWithPrimary)
                {
                    _applications.PrimaryCredentials.UserName = string.Empty;
                    _applications.PrimaryCredentials.Password = string.Empty;
                }

                OnPropertyChanged(() => UseCredentialsPrimary);
                OnPropertyChanged(() => PrimaryUserName);
                OnPropertyChanged(() => PrimaryPassword);
            }
        }

        public bool UseCredentialsBackup
        {
            get
            {
                return _applications.UseCredentialsWithBackup;
            }
            set
            {
                _applications.UseCredentialsWithBackup = value;
                if (!_applications.UseCredentialsWithBackup)
                {
                    _applications.BackupCredentials.UserName = string.Empty;
                    _applications.BackupCredentials.Password = string.Empty;
                }

                OnPropertyChanged(() => UseCredentialsBackup);
                OnPropertyChanged(() => BackupUserName);
                OnPropertyChanged(() => BackupPassword);
            }
        }

        #endregion

        #endregion Properties

        #region IDataErrorInfo

        /// <summary>
        /// Whatever field is asked for, the result stays empty, so the view never shows a per-field
        /// message from here; each lookup also recomputes HasUiErrors as a side effect.
        /// </summary>
        public string this[string dataFieldName]
        {
            get
            {
                var result = string.Empty;

                switch (dataFieldName)
                {
                    case "SelectedApplication":
                        break;

                    default:
                        break;
                }

                CheckForErrors();

                return result;
            }
        }

        public string Error { get; private set; }

        #endregion IDataErrorInfo

        #region Constructor

        public ApplicationsViewModel(Xml.Applications profile, MSPShared shared)
        {
            #region Log Context

            _log.Info("Applications Store Controller IP is:");
            _log.Info(shared.StoreControllerIp);

            #endregion
            // The collection must exist before RepopulateApplications and CheckForErrors run,
            // since both read it.
            Applications = new ObservableCollection<ApplicationViewModel>();

            _applications = profile;
            _shared = shared;
            //Show credentials if the credentials are saved.
            if (!string.IsNullOrEmpty(_applications.PrimaryCredentials.UserName) &&
                !string.IsNullOrEmpty(_applications.PrimaryCredentials.Password))
            {
                _applications.UseCredentialsWithPrimary = true;
            }
            if (!string.IsNullOrEmpty(_applications.BackupCredentials.UserName) &&
                !string.IsNullOrEmpty(_applications.BackupCredentials.Password))
            {
                _applications.UseCredentialsWithBackup = true;
            }

            // RepopulateApplications is async void, so the constructor continues as soon as the
            // first await is reached; the CheckForErrors call below can therefore see a collection
            // that is still empty.
            RepopulateApplications();
            CheckForErrors();
        }

        #endregion

        #region Methods

        private void CheckForErrors()
        {
            // HasUiErrors is true if at least one listed application reports UI errors; an empty
            // collection gives false.
            HasUiErrors = Applications.Any(app => app.HasUiErrors);
        }

        /// <summary>
        /// Decrypts only when the password is flagged as encrypted and is non-empty; otherwise the
        /// stored value is passed through unchanged, so a flagged but empty password becomes a
        /// credential with an empty password and no decryption call.
        /// </summary>
        public static NetworkCredential GetCredentials(Portable.Core.Xml.Credentials credentials)
        {
            var password = credentials.IsPasswordEncrypted && !string.IsNullOrEmpty(credentials.Password)
                               ? EncryptionUtility.Decrypt(credentials.Password)
                               : credentials.Password;
            return new NetworkCredential(credentials.UserName, password);
        }

        /// <summary>
        /// Runs as async void, so any exception is handled by its own catch, which shows a dialog
        /// and logs rather than propagating. Flow: resolve paths, build credentials, list files,
        /// mark saved ones, append saved ones that were not found, renumber, then write back
        /// through RefreshModel.
        /// </summary>
        private async void RepopulateApplications()
        {
            var savedApplications = new List<ApplicationViewModel>();

            try
            {
                CheckingApplicationDirectories = true;
                string primaryDirectory = ResolvePath(PrimaryDirectory, _shared);
                string backupDirectory = ResolvePath(BackupDirectory, _shared);
                
                NetworkCredential primaryCredentials = GetCredentials(_applications.PrimaryCredentials);
                NetworkCredential backupCredentials = GetCredentials(_applications.BackupCredentials);
                CheckingApplicationDirectories = false;

                // GetAvailableApplications catches its own failures and returns an empty list, so
                // an unreachable location leads to fewer available apps rather than the error
                // dialog below.
                List<Xml.Application> availableApplications =
                    await GetAvailableApplications(primaryDirectory, backupDirectory, primaryCredentials, backupCredentials);

                // Saved entries sorted by their stored order; this is the list both merge steps
                // below compare against.
                List<Xml.Application> storedApplications = _applications.Apps
                                                                                .OrderBy(a => a.Order)
                                                                                .ToList();

                // Show what's saved as selected and set order for any that aren't
                foreach (Xml.Application app in availableApplications)
                {
                    // Matching is by file name only, so a saved app found in either location is
                    // marked for install and keeps its saved order, even if its path changed;
                    // unmatched files keep int.MaxValue and therefore sort after all saved ones.
                    var savedApp = storedApplications.FirstOrDefault(a => a.Filename == app.Filename);

                    if (savedApp != null)
                    {
                        app.ShouldInstall = true;
                        app.Order = savedApp.Order;
                    }
                }

                savedApplications = new List<ApplicationViewModel>(availableApplications.Select(a => new ApplicationViewModel(a) { IsAvailable = true }));

                // Add any stored apps that weren't found
                foreach (Xml.Application app in storedApplications.Where(stored => savedApplications.All(a => a.Filename != stored.Filename)))
                {
                    app.ShouldInstall = true;
                    savedApplications.Add(new ApplicationViewModel(app) { IsAvailable = false });
                }
                // Cleared only after the await, so the old list stays visible while the locations
                // are being listed.
                Applications.Clear();

                //Update the UI
                int itemOrder = 1;
                // LINQ OrderBy is stable, so items with equal order, such as every new file at
                // int.MaxValue, keep their merged sequence: primary, then backup-only, then
                // missing saved apps. Example: saved orders 2 and 5 plus two new files become 1,
                // 2, 3, 4.
                foreach (var app in savedApplications.OrderBy(app => app.Order))
                {
                    app.Application.Order = itemOrder;
                    Applications.Add(app);
                    itemOrder++;
                }

                // Update any changes to the order
                RefreshModel();
            }
            catch (Exception ex)
            {
                ShowError("Could not get applications", "Error discovering applications for installation. Contact support or see log for details.");
                _log.ErrorFormat("Exception finding applications for Applications tab: {0}", ex);
            }
        }

        /// <summary>
        /// Gets a custom provider for the given path
        /// </summary>
        /// <param name="path">The path to get the provider for</param>
        /// <returns>An appropriate provider for the given path</returns>
        private static ApplicationProvider GetProviderForPath(string path)
        {
            // Trimming lets a path with leading spaces still match a scheme; the checks ignore
            // case, and anything else, including UNC paths and an empty string, goes to the local
            // provider.
            path = path.Trim();

            if (path.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
            {
                return new FTPApplicationProvider();
            }
            else if (path.StartsWith("sftp://", StringComparison.OrdinalIgnoreCase))
            {
                return new SFTPApplicationProvider();
            }

            return new LocalApplicationProvider();
        }

        public static async Task<List<Xml.Application>> GetAvailableApplications(
           string primaryDirectory, string backupDirectory, NetworkCredential primaryCredentials, NetworkCredential backupCredentials)
        {
            try
            {
                var primaryProvider = GetProviderForPath(primaryDirectory);
                var backupProvider = GetProviderForPath(backupDirectory);

                // Both locations are listed at the same time on the thread pool, so a slow or
                // unreachable location does not delay the other's start. ConfigureAwait(false)
                // lets the merge run off the caller's context; RepopulateApplications awaits
                // without it and so resumes on its own context before touching the collection.
                var primaryTask =
                    Task.Run(() => primaryProvider.ListApplications(primaryDirectory, InstallerFileExtensions, primaryCredentials));
                var backupTask =
                    Task.Run(() => backupProvider.ListApplications(backupDirectory, InstallerFileExtensions, backupCredentials));

                await Task.WhenAll(primaryTask, backupTask)
                            .ConfigureAwait(false);

                // Reading Result here does not block, because WhenAll has already completed both
                // tasks.
                MSPResult primaryResponse = primaryTask.Result;
                MSPResult backupResponse = backupTask.Result;

                // A failed listing contributes no files, so one working location is still enough
                // to populate the list.
                string[] primaryPaths = primaryResponse.Success ? primaryResponse.Data : new string[0];
                string[] backupPaths = backupResponse.Success ? backupResponse.Data : new string[0];

                // Get a list of apps available from the primary path
                var availableApplications = primaryPaths.Select(path => new Xml.Application { Filename = Path.GetFileName(path), Path = path, ShouldInstall = false, Order = int.MaxValue }).ToList();

                // Add any application on the backup directory that wasn't found on the primary path
                var backupApplications = backupPaths.Select(path => new Xml.Application { Filename = Path.GetFileName(path), Path = path, ShouldInstall = false, Order = Int32.MaxValue }).ToList();

                // Primary entries win on a name clash, so a file present in both places keeps its
                // primary path. The check also sees backup entries added earlier in this loop, so
                // a name repeated within the backup list is added once.
                foreach (var app in backupApplications.Where(a => availableApplications.All(av => av.Filename != a.Filename)))
                {
                    availableApplications.Add(app);
                }

                return availableApplications;
            }
            catch (Exception ex)
            {
                // Any failure, including one from provider selection, yields an empty list instead
                // of an exception.
                _log.ErrorFormat("Exception getting list of available applications: {0}", ex); 
                return new List<Xml.Application>();
            }
        }

        private void RefreshModel()
        {
            try
            {
                // Only items marked for install are written back, ordered by their Order value;
                // unmarked ones disappear from the saved profile.
                _applications.Apps = Applications
                                            .Where(a => a.ShouldInstall)
                                            .Select(a => a.Application)
                                            .OrderBy(a => a.Order)
                                            .ToList();

            }
            catch (Exception e)
            {
                ShowError("Could not refresh applications", "Error refreshing applications for installation. Applications may not be installed correctly.");
                _log.ErrorFormat("Exception refreshing applications list for Applications tab: {0}", e);
            }
        }
        #endregion Methods

        #region Commands

        public ICommand RefreshApplicationsCommand
        {
            get
            {
                if (_refreshCommand == null)
                {
                    _refreshCommand = new ActionCommand(RepopulateApplications);
                }

                return _refreshCommand;
            }
        }

        public ICommand AddApplicationCommand
        {
            get
            {
                if (_addApplicationCommand == null)
                {
                    _addApplicationCommand = new ActionCommand(() =>
                    {
                        // The new entry is numbered one past the current count, so with three
                        // listed apps it gets order 4; it is added to both the profile and the
                        // visible collection directly.
                        var app = new Xml.Application
                        {
                            Order = Applications.Count + 1,
                        };

                        _applications.Apps.Add(app);
                        Applications.Add(new ApplicationViewModel(app));
                    });
                }

                return _addApplicationCommand;
            }
        }

        public ICommand UpCommand
        {
            get
            {
                if (_upCommand == null)
                {
                    _upCommand = new ActionCommand(() =>
                                                    {
                                                        if (IsApplicationSelected)
                                                        {
                                                            var itemToMoveUp = SelectedApplication;
                                                            int itemIndex = Applications.IndexOf(itemToMoveUp);
                                                            // The first item (index 0) cannot move up. Otherwise
                                                            // the selected item and its upper neighbour swap
                                                            // Order values, for example 3 and 2 become 2 and 3,
                                                            // and the collection is moved to match. The
                                                            // profile's Apps list is only reordered when
                                                            // RefreshModel next runs.
                                                            if (itemIndex > 0)
                                                            {
                                                                Applications[itemIndex].Order--;
                                                                Applications[itemIndex - 1].Order++;
                                                                Applications.Move(itemIndex, itemIndex - 1);
                                                                UnsavedChanges.Execute(null);
                                                            }
                                                        }
                                                    });
                }
                return _upCommand;
            }
        }

        public ICommand DownCommand
        {
            get
            {
                if (_downCommand == null)
                {
                    _downCommand = new ActionCommand(() =>
                                                        {
                                                            if (IsApplicationSelected)
                                                            {
                                                                var itemToMovedown = SelectedApplication;
                                                                int itemIndex = Applications.IndexOf(itemToMovedown);
                                                                // The last item cannot move down; otherwise the
                                                                // selected item and its lower neighbour swap Order
                                                                // values, for example 2 and 3 become 3 and 2, before
                                                                // the collection is moved to match.
                                                                if (itemIndex < Applications.Count - 1)
                                                                {
                                                                    Applications[itemIndex].Order++;
                                                                    Applications[itemIndex + 1].Order--;
                                                                    Applications.Move(itemIndex, itemIndex + 1);
                                                                    UnsavedChanges.Execute(null);
                                                                }
                                                            }
                                                        });
                }

                return _downCommand;
            }
        }

        public ICommand AppSelectedCommand
        {
            get
            {
                if (_appSelectedCommand == null)
                {
                    // Anything other than an ApplicationViewModel is only logged, and the profile
                    // is left unchanged.
                    _appSelectedCommand = new ParameterCommand(vm =>
                    {
                        var appVm = vm as ApplicationViewModel;
                        if (appVm != null)
                        {
                            // The profile's Apps list is rebuilt from the whole collection, not
                            // just the item passed in, so earlier moves are captured here as well.
                            RefreshModel();
                        }
                        else
                        {
                            _log.ErrorFormat("AppSelectedCommand was given something other than an ApplicationViewModel. Application may not be provisioned correctly!");
                        }

                    });
                }

                return _appSelectedCommand;
            }
        }

        public ICommand BrowsePrimaryCommand
        {
            get
            {
                if (_browsePrimaryCommand == null)
                {
                    _browsePrimaryCommand = new ActionCommand(() =>
                                                                  {
                                                                      // The folder picker opens at the working directory;
                                                                      // a blank result, such as from a cancelled dialog,
                                                                      // leaves the current path unchanged.
                                                                      string selectedPath =
                                                                              FileDialogUtility.OpenFolder("Choose primary directory",
                                                                                                                CurrentWorkingDirectoryUtility.GetWorkingDirectory());

                                                                      if (!string.IsNullOrWhiteSpace(selectedPath))
                                                                      {
                                                                          PrimaryDirectory = selectedPath;
                                                                      }
                                                                  });
                }

                return _browsePrimaryCommand;
            }
        }

        public ICommand BrowseBackupCommand
        {
            get
            {
                if (_browseBackupCommand == null)
                {
                    _browseBackupCommand = new ActionCommand(() =>
                                                                 {
                                                                     string selectedPath =
                                                                             FileDialogUtility.OpenFolder("Choose backup directory",
                                                                                                                CurrentWorkingDirectoryUtility.GetWorkingDirectory());

                                                                     if (!string.IsNullOrWhiteSpace(selectedPath))
                                                                     {
                                                                         // Goes through the property so the profile is
                                                                         // updated, but the new location is not listed until
                                                                         // a refresh.
                                                                         BackupDirectory = selectedPath;
                                                                     }
                                                                 });
                }

                return _browseBackupCommand;
            }
        }
        #endregion

        /// <summary>
        /// A blank or whitespace path becomes an empty string, which GetProviderForPath then sends
        /// to the local provider. Any other path has every exact-case occurrence of &lt;SERVER&gt;
        /// replaced with the store controller IP; a path without the token comes back unchanged.
        /// </summary>
        public static string ResolvePath(string path, MSPShared shared)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            return path.Replace(SERVER_PARAMETER, shared.StoreControllerIp);
        }
    }
}
