/*
 * Edits an ordered list of plugin entries: the constructor wraps each incoming plugin in an
 * EditPluginViewModel numbered from 1, and the add, remove and move commands change the shared
 * _plugins collection. The code keeps each entry's Order equal to its position plus one, and the
 * move logic relies on that. Adding loads every local plugin on a worker thread, then shows a
 * modal dialog that receives the live collection. Done and Cancel are handed to the
 * NewWindowViewModel supplied at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.UI.Common;
using System.Threading.Tasks;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public class BuildProfileViewModel : ViewModelBase
    {
        private readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private ICommand _addPluginCommand;
        private string _fileName;
        private ICommand _doneCommand;
        private ICommand _cancelCommand;
        private ICommand _movePluginDownCommand;
        private ICommand _movePluginUpCommand;
        private ICommand _removePluginCommand;
        private ObservableCollection<EditPluginViewModel> _plugins;
        private EditPluginViewModel _selectedPlugin;
        private MarketDataViewModel _marketDataViewModel;
        private NewWindowViewModel _newWindowViewModel;
        private string icon;

        #region CONSTRUCTOR

        /// <summary>
        /// Orders are given in enumeration order starting at 1, so three incoming plugins get 1, 2
        /// and 3, matching their index plus one in _plugins.
        /// </summary>
        public BuildProfileViewModel(NewWindowViewModel newWindowViewModel, IEnumerable<PluginViewModel> plugins, string filename, MarketDataViewModel marketDataViewModel)
        {
            ShowSidebar = false;
            Filename = filename;
            _plugins = new ObservableCollection<EditPluginViewModel>();
            _marketDataViewModel = marketDataViewModel;
            _newWindowViewModel = newWindowViewModel;
            Icon = _marketDataViewModel.LookUpProfileIcon(filename);

            var i = 1;

            foreach (var p in plugins)
                _plugins.Add(new EditPluginViewModel { Order = i++, IPlugin = p.Plugin, IsCritical = p.IsCritical });
        }

        #endregion

        #region PROPERTIES

        public string Filename
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                OnPropertyChanged(() => Filename);
            }
        }

        /// <summary>
        /// Set once in the constructor from the market data lookup; no change notification is
        /// raised, so a later assignment would not refresh bindings.
        /// </summary>
        public string Icon
        {
            get { return icon; }
            private set { icon = value; }
        }
		
		/// <summary>
		/// Replacing the collection also changes what the commands act on, because they all work
		/// through the _plugins field.
		/// </summary>
		public ObservableCollection<EditPluginViewModel> Plugins
        {
            get { return _plugins; }
            set
            {
                _plugins = value;
                OnPropertyChanged(() => Plugins);
            }
        }

        public EditPluginViewModel SelectedPlugin
        {
            get { return _selectedPlugin; }
            set
            {
                _selectedPlugin = value;
                OnPropertyChanged(() => SelectedPlugin);
            }
        }

        #endregion

        #region COMMANDS

        /// <summary>
        /// Each command is built on first access and cached, so bindings always receive the same
        /// instance.
        /// </summary>
        public ICommand AddPluginCommand
        {
            get { return _addPluginCommand ?? (_addPluginCommand = new ActionCommand(AddPluginToList)); }
        }

        public ICommand RemovePluginCommand
        {
            get { return _removePluginCommand ?? (_removePluginCommand = new ParameterCommand(RemovePluginFromList)); }
        }

        public ICommand MovePluginUpCommand
        {
            get { return _movePluginUpCommand ?? (_movePluginUpCommand = new ActionCommand(MovePluginUp)); }
        }

        public ICommand MovePluginDownCommand
        {
            get { return _movePluginDownCommand ?? (_movePluginDownCommand = new ActionCommand(MovePluginDown)); }
        }

        /// <summary>
        /// Completion and cancellation are delegated to the owning NewWindowViewModel.
        /// </summary>
        public ICommand DoneCommand
        {
            get { return _doneCommand ?? (_doneCommand = new ActionCommand(_newWindowViewModel.DoneBuildingProfile)); }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new ActionCommand(_newWindowViewModel.ReturnToProfileScreen)); }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// The load runs through Task.Run so the UI thread stays responsive; after the await,
        /// execution resumes on the captured context, where the dialog window is created.
        /// </summary>
        private async void AddPluginToList()
        {
            try
            {
                Result<List<IPlugin>> allPlugins = await Task.Run(() => Shared.Common.Plugins.LoadAllPlugins(PluginUtility.LocalPluginPath, PlatformType.Windows));
                if (allPlugins.Success)
                {
                    // The dialog gets a reference to _plugins itself rather than a copy, along
                    // with every loaded plugin.
                    var addPluginViewModel = new AddPluginViewModel(allPlugins.Data, _plugins);
                    addPluginViewModel.AddPluginsButton("Cancel", MessageBoxResult.Cancel);
                    addPluginViewModel.AddPluginsButton("Add", MessageBoxResult.OK);

                    Commands.FadeOut.Execute(addPluginViewModel);

                    var pluginWindow = new Views.AddPlugin
                    {
                        DataContext = addPluginViewModel,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        Owner = Application.Current.MainWindow
                    };

                    // ShowDialog blocks until the dialog closes, with the main window as owner.
                    pluginWindow.ShowDialog();
                }
                else
                {
                    _log.ErrorFormat("Exception loading all plugins: {0}", allPlugins.ErrorMessage);
                    ShowError("Exception loading all plugins.", allPlugins.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception loading all plugins: {0}", ex);
                ShowError("Exception loading all plugins.", ex.ToString());
            }
        }

        /// <summary>
        /// The sender is cast with "as", so a parameter of another type becomes null and nothing is
        /// removed. Renumbering by the existing Order closes the gap: removing Order 2 from 1, 2, 3
        /// leaves 1, 3, which becomes 1, 2.
        /// </summary>
        private void RemovePluginFromList(object sender)
        {
            try
            {
                var plugin = sender as EditPluginViewModel;
                _plugins.Remove(plugin);
                var i = 1;

                foreach (var item in _plugins.OrderBy(p => p.Order))
                {
                    item.Order = i++;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception removing plugin from the list: {0}", ex);
            }
        }

        private void MovePluginUp()
        {
            try
            {
                // With nothing selected, the command does nothing.
                if (_selectedPlugin != null)
                    ReOrderPluginList(false);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception moving plugin up in the list: {0}", ex);
            }
        }

        private void MovePluginDown()
        {
            try
            {
                if (_selectedPlugin != null)
                    ReOrderPluginList(true);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception moving plugin down in the list: {0}", ex);
            }
        }

        /// <summary>
        /// The index is worked out from Order, which assumes Order equals index plus one. OrderBy
        /// buffers the whole sequence before yielding anything, so calling Move inside the loop
        /// does not invalidate the enumeration.
        /// </summary>
        private void ReOrderPluginList(bool moveDown)
        {
            try
            {
                if (moveDown)
                {
                    foreach (var plugin in _plugins.OrderBy(p => p.Order))
                    {
                        // The move is skipped when the selected item is already last. Example:
                        // with three items and the selection at Order 2, Move(1, 2) shifts it to
                        // index 2.
                        if (plugin.Equals(_selectedPlugin) && _selectedPlugin.Order != _plugins.Count)
                        {
                            _plugins.Move(plugin.Order - 1, plugin.Order);
                        }
                    }
                }
                else
                {
                    foreach (var plugin in _plugins.OrderByDescending(p => p.Order))
                    {
                        // The move is skipped when the selected item is already first. Example:
                        // with the selection at Order 2, Move(1, 0) shifts it to index 0.
                        if (plugin.Equals(_selectedPlugin) && _selectedPlugin.Order != 1)
                        {
                            _plugins.Move(plugin.Order - 1, plugin.Order - 2);
                        }
                    }
                }

                // Renumbering restores the Order-equals-index-plus-one rule after a move, so the
                // moved item from the examples ends up with Order 3 or 1.
                for (var i = 0; i < _plugins.Count; i++)
                {
                    _plugins[i].Order = i + 1;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception reordering plugin list: {0}", ex);
            }
        }

        #endregion
    }
}
