using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.UI.Common;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    /// <summary>
    /// The main window's view model: shows the start screen, the profile builder, the editor or
    /// the provisioning progress, and starts the mode given on the command line.
    /// </summary>
    public class NewWindowViewModel : ViewModelBase
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly MarketDataViewModel _marketDataViewModel = new MarketDataViewModel();
        private ViewModelBase _currentViewModel;

        public ViewModelBase CurrentViewModel
        {
            get { return _currentViewModel; }
            set
            {
                _currentViewModel = value;
                OnPropertyChanged(() => CurrentViewModel);
            }
        }

        public ICommand BackCommand
        {
            get { return new ActionCommand(ReturnToProfileScreen); }
        }

        /// <summary>Starts what the command line asks for.</summary>
        public void Start(CommandLineResult commandLine)
        {
            switch (commandLine.Mode)
            {
                case Mode.Restage:
                    RestageFunctionality.GetAdminCredentials();
                    new Views.password().ShowDialog();
                    Application.Current.Shutdown();
                    break;
                case Mode.Automatic:
                case Mode.AutoResume:
                    var profile = LoadProfile(commandLine.ProfilePath);
                    if (profile != null)
                    {
                        var result = ProvisioningUtility.RunProvisionSilent(profile.Plugins, profile.SharedData, commandLine.OrderNumber);
                        _log.InfoFormat("Automatic provisioning finished: {0} {1}", result.Success, result.ErrorMessage);
                    }

                    Application.Current.Shutdown();
                    break;
                case Mode.Open:
                    ProfileSelected(commandLine.ProfilePath);
                    break;
                case Mode.OpenResume:
                    ProfileSelected(commandLine.ProfilePath);
                    var editor = CurrentViewModel as NewEditorViewModel;
                    if (editor != null)
                    {
                        editor.Provision(commandLine.OrderNumber, false);
                    }
                    break;
                default:
                    ReturnToProfileScreen();
                    break;
            }
        }

        public void ReturnToProfileScreen()
        {
            CurrentViewModel = new NewStartViewModel(this, _marketDataViewModel);
        }

        public void NewProfile()
        {
            CurrentViewModel = new BuildProfileViewModel(this, Enumerable.Empty<PluginViewModel>(), string.Empty, _marketDataViewModel);
        }

        public void ProfileSelected(string profilePath)
        {
            var profile = LoadProfile(profilePath);
            if (profile != null)
            {
                CurrentViewModel = new NewEditorViewModel(profile, _marketDataViewModel, false);
            }
        }

        /// <summary>Turns the built list of plugins into a new, unsaved profile and opens it in the editor.</summary>
        public void DoneBuildingProfile()
        {
            var builder = CurrentViewModel as BuildProfileViewModel;
            if (builder == null)
            {
                return;
            }

            var shared = new Portable.Core.Xml.Shared { IsBaseProfile = true };
            var plugins = builder.Plugins.OrderBy(p => p.Order).Select(p =>
            {
                var profile = (ActivePlugin)p.IPlugin.CreateEmptyProfile();
                profile.Position = p.Order;
                profile.Critical = p.IsCritical;
                return new PluginViewModel(p.IPlugin, profile, shared);
            }).ToList();

            CurrentViewModel = new NewEditorViewModel(new ProfileLoadResult { Plugins = plugins, SharedData = shared }, _marketDataViewModel, true);
        }

        private ProfileLoadResult LoadProfile(string profilePath)
        {
            var plugins = Plugins.LoadAllPlugins(PluginUtility.LocalPluginPath, PlatformType.Windows);
            var profile = Profiles.LoadProfile(profilePath, plugins.Data);
            if (!profile.Success)
            {
                _log.ErrorFormat("Could not load profile {0}: {1}", profilePath, profile.ErrorMessage);
                ShowError("Could not load profile", profile.ErrorMessage);
                return null;
            }

            return profile.Data;
        }
    }
}
