/*
 * Lets the user pick a plugin, then one of that plugin's dropdowns, and edit the dropdown's items
 * in a grid. The constructor loads every plugin into PluginList behind a placeholder entry.
 * Choosing a plugin rebuilds DropdownList through DropDownUtility, again with a placeholder first,
 * and choosing a dropdown copies its stored items into DropdownItemList as grid rows. The add and
 * remove commands change the grid and raise the unsaved flag. Changing either selection first runs
 * CheckForChanges, which offers to save; SaveDropdown writes the grid through DropDownUtility and
 * then copies the rows back into the in-memory dropdown.
 */
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using BribeRix.Provisioning.Windows.UI.Common;
using log4net;
using System.Windows;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public class DropdownEditorViewModel : ViewModelBase
    {
        #region Fields

        private const string SelectDropdownText = "Please select a dropdown...";
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly NewWindowViewModel _newWindowViewModel;
        /// <summary>
        /// Static, so every instance shares one list, and each constructor replaces it with a new
        /// empty collection.
        /// </summary>
        private static ObservableCollection<DropdownItem> _dropdownList;
        private ICommand _addDropdownItemCommand;
        private ICommand _backCommand;
        private ObservableCollection<DropdownGridItemViewModel> _dropdownItemList;
        private List<Plugin> _pluginList;
        private ICommand _removeDropdownItemCommand;
        private ICommand _saveDropdownCommand;
        private DropdownItem _selectedDropdown;
        private Plugin _selectedPlugin;
        /// <summary>
        /// Covers only rows added or removed: add and remove set it, while CheckForChanges and
        /// UpdateDropdownList clear it. Edits inside a row are tracked by that row's own
        /// UnSavedChanges.
        /// </summary>
        private bool _unsavedChanges;


        #endregion

        #region Properties

        /// <summary>
        /// The setter raises no change notification, so the view sees only the list filled by the
        /// constructor.
        /// </summary>
        public List<Plugin> PluginList
        {
            get { return _pluginList; }
            set { _pluginList = value; }
        }

        public ObservableCollection<DropdownGridItemViewModel> DropdownItemList
        {
            get { return _dropdownItemList; }
            set
            {
                _dropdownItemList = value;
                OnPropertyChanged(() => DropdownItemList);
            }
        }

        public ObservableCollection<DropdownItem> DropdownList
        {
            get { return _dropdownList; }
            set { _dropdownList = value; }
        }

        public Plugin SelectedPlugin
        {
            get { return _selectedPlugin; }
            set
            {
                // CheckForChanges only offers to save; it returns true in every path, so the
                // selection always changes.
                if (CheckForChanges())
                {
                    _selectedPlugin = value;
                    _selectedDropdown = null;
                    // DropdownList must be rebuilt for the new plugin before its first entry is
                    // picked as the selection below.
                    PopulateDropdownList(_selectedPlugin.PluginAssembly);
                    // Assigns the field directly, skipping the SelectedDropdown setter. The grid
                    // is emptied here; the first entry is always the placeholder, which has no
                    // items.
                    _selectedDropdown = DropdownList.FirstOrDefault();
                    _dropdownItemList.Clear();
                    // Notifies the view that the placeholder is now selected, because the setter
                    // that would raise this was skipped.
                    OnPropertyChanged(() => SelectedDropdown);
                    // Hides the dropdown picker when the rebuilt list holds only the placeholder.
                    ToggleDropdownList();
                }
            }
        }

        public DropdownItem SelectedDropdown
        {
            get { return _selectedDropdown; }
            set
            {
                if (CheckForChanges())
                {
                    _selectedDropdown = value;

                    // The grid is cleared even when value is null, so deselecting leaves an empty
                    // grid.
                    _dropdownItemList.Clear();
                    if (_selectedDropdown != null)
                    {
                        // Each stored item becomes a new grid row. The stored Items list is
                        // rewritten from the rows only by UpdateDropdownList after a save.
                        foreach (var item in _selectedDropdown.DropdownItemBase.Items)
                        {
                            _dropdownItemList.Add(new DropdownGridItemViewModel(item));
                        }
                    }
                }
            }
        }

        public DropdownGridItemViewModel SelectedDropDownItem { get; set; }

        /// <summary>
        /// Set only by ToggleDropdownList, which raises the change notification by hand.
        /// </summary>
        public bool ShowDropdownList { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// If plugin loading fails, PopulatePluginList is not called, so PluginList stays empty and
        /// has no placeholder either.
        /// </summary>
        public DropdownEditorViewModel(NewWindowViewModel newWindowViewModel)
        {
            ShowSidebar = false;
            _newWindowViewModel = newWindowViewModel;
            _pluginList = new List<Plugin>();
            _dropdownList = new ObservableCollection<DropdownItem>();
            _dropdownItemList = new ObservableCollection<DropdownGridItemViewModel>();

            var result = Plugins.LoadAllPlugins(PluginUtility.LocalPluginPath, PlatformType.Windows);

            if (result.Success)
            {
                PopulatePluginList(result.Data);
            }
            else
            {
                _log.ErrorFormat("Exception loading all plugins: {0}", result.ErrorMessage);
                ShowError("Exception loading all plugins.", result.ErrorMessage);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Prompts when rows were added or removed, or when any row reports its own edits. Choosing
        /// Save runs SaveDropdown, and either answer clears the add/remove flag. Row flags are
        /// cleared only by UpdateDropdownList, but the callers clear the grid right after. An
        /// exception is logged, and true is still returned.
        /// </summary>
        private bool CheckForChanges()
        {
            var result = true;
            try
            {
                if (_unsavedChanges || _dropdownItemList.Any(dropdownItem => dropdownItem.UnSavedChanges))
                {
                    var messageBoxResult = ShowYesNoQuestion("Save changes?", "Save changes to the dropdown?", "Save",
                        "Don't save");

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        SaveDropdown();
                    }
                }
                _unsavedChanges = false;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception checking for unsaved changes: {0}", ex);
            }

            return result;
        }

        /// <summary>
        /// The placeholder goes first, followed by one Plugin per loaded plugin. The field, not the
        /// property, is set to the placeholder, which keeps startup from prompting to save or
        /// loading dropdowns.
        /// </summary>
        private void PopulatePluginList(IEnumerable<IPlugin> plugins)
        {
            try
            {
                _pluginList.Add(new Plugin("Please select a plugin..."));
                foreach (var plugin in plugins)
                {
                    _pluginList.Add(new Plugin(plugin));
                }

                _selectedPlugin = _pluginList.FirstOrDefault();
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception populating plugin list: {0}", ex);
            }
        }

        /// <summary>
        /// A count of 1 means only the placeholder was added: the plugin has no dropdowns, or the
        /// lookup failed. With 3 entries (placeholder plus 2 dropdowns) the picker is shown.
        /// </summary>
        private void ToggleDropdownList()
        {
            try
            {
                if (_dropdownList.Count == 1)
                {
                    ShowDropdownList = false;
                }
                else
                {
                    ShowDropdownList = true;
                }
                OnPropertyChanged(() => ShowDropdownList);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception toggling visibility of the dropdown list: {0}", ex);
            }
        }

        /// <summary>
        /// Puts the placeholder at index 0, which SelectedPlugin relies on. A failed lookup adds
        /// nothing after it and shows no message.
        /// </summary>
        private void PopulateDropdownList(string assemblyName)
        {
            try
            {
                _dropdownList.Clear();
                _dropdownList.Add(new DropdownItem(SelectDropdownText));
                var dropdowResult = DropDownUtility.GetAllDropdownsByPluginName(assemblyName);

                if (dropdowResult.Success)
                {
                    foreach (var dropdownItemBase in dropdowResult.Data)
                    {
                        _dropdownList.Add(new DropdownItem(dropdownItemBase));
                    }
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception populating dropdown list: {0}", ex);
            }
        }

        private void RemoveDropdownItem(object sender)
        {
            try
            {
                // A command parameter that is not a grid row becomes null, and removing null from
                // the collection changes nothing.
                var dropdownGridItem = sender as DropdownGridItemViewModel;

                _dropdownItemList.Remove(dropdownGridItem);
                // Renumbers the remaining rows from 1 with no gaps. Removing the 2nd of 4 rows
                // leaves orders 1, 2, 3.
                for (var i = 0; i < _dropdownItemList.Count; i++)
                {
                    _dropdownItemList[i].Order = i + 1;
                }
                _unsavedChanges = true;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception removing dropdown item from the list: {0}", ex);
            }
        }

        private void AddDropdownItem()
        {
            try
            {
                if (_selectedDropdown != null && _selectedDropdown.DropdownName != SelectDropdownText)
                {
                    // The new row gets the next number. With 3 rows its Order is 4, which matches
                    // the numbering left by removal.
                    _dropdownItemList.Add(new DropdownGridItemViewModel(_dropdownItemList.Count + 1));
                }
                else
                {
                    ShowWarning("Please select a dropdown.", "Please select a dropdown to add a dropdown item.");
                }
                _unsavedChanges = true;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception adding dropdown item from the list: {0}", ex);
            }
        }

        /// <summary>
        /// Runs after a successful save. It clears both levels of unsaved flags, then replaces the
        /// stored Items of the matching dropdown with new DropDownItem objects built from the grid,
        /// so reselecting the dropdown later shows the saved values.
        /// </summary>
        private void UpdateDropdownList()
        {
            try
            {
                _unsavedChanges = false;
                _dropdownItemList.ToList().ForEach(dropdownItem => dropdownItem.UnSavedChanges = false);
                // Finds the stored entry by name and takes the first match.
                var tempDropdownItem = DropdownList.FirstOrDefault(drop => drop.DropdownName == _selectedDropdown.DropdownName).DropdownItemBase.Items;
                tempDropdownItem.Clear();
                tempDropdownItem.AddRange(_dropdownItemList.Select(
                    dropdownGridItemViewModel => new DropDownItem
                    {
                        DisplayName = dropdownGridItemViewModel.DisplayName,
                        Order = dropdownGridItemViewModel.Order,
                        Value = dropdownGridItemViewModel.Value
                    }));
                OnPropertyChanged(() => DropdownList);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception updating the dropdown list: {0}", ex);
            }
        }

        /// <summary>
        /// Public, and also called from CheckForChanges when the user chooses Save. The placeholder
        /// is detected by its name. The success message appears before the in-memory copy is
        /// updated. If the save throws, an error is shown, UpdateDropdownList does not run, and the
        /// unsaved flags stay set.
        /// </summary>
        public void SaveDropdown()
        {
            try
            {
                if (_selectedDropdown != null && _selectedDropdown.DropdownName != SelectDropdownText)
                {
                    DropDownUtility.SaveDropdownList(_dropdownItemList, _selectedDropdown.DropdownItemBase.PluginAssembly,
                        _selectedDropdown.DropdownName);
                    ShowInfo("Saved", "Dropdown list successfully saved.");
                    UpdateDropdownList();
                }
                else
                {
                    ShowWarning("Please select a dropdown.", "Please select a dropdown to save.");
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception saving the dropdown list: {0}", ex);
                ShowError("Exception saving the dropdown list.", ex.Message);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand SaveDropdownCommand
        {
            get
            {
                return _saveDropdownCommand ??
                       (_saveDropdownCommand = new ActionCommand(SaveDropdown));
            }
        }

        public ICommand BackCommand
        {
            // Reuses the parent window's Back command instead of defining one here.
            get { return _backCommand ?? (_backCommand = _newWindowViewModel.BackCommand); }
        }

        public ICommand RemoveDropdownCommand
        {
            get
            {
                // RemoveDropdownItem acts only when the command parameter is a
                // DropdownGridItemViewModel.
                return _removeDropdownItemCommand ??
                       (_removeDropdownItemCommand = new ParameterCommand(RemoveDropdownItem));
            }
        }

        public ICommand AddDropdownCommand
        {
            get
            {
                return _addDropdownItemCommand ??
                       (_addDropdownItemCommand = new ActionCommand(AddDropdownItem));
            }
        }


        #endregion

        #region Nested type: DropdownItem

        /// <summary>
        /// Pairs a display name with its stored DropdownItemBase. The string constructor builds the
        /// placeholder, whose name is the only thing AddDropdownItem and SaveDropdown use to
        /// recognise it.
        /// </summary>
        public class DropdownItem
        {
            #region Properties

            public string DropdownName { get; set; }

            public DropdownItemBase DropdownItemBase { get; set; }

            #endregion

            #region ctor

            public DropdownItem(DropdownItemBase dropdownItemBase)
            {
                DropdownItemBase = dropdownItemBase;
                // The name is copied once, so a later change to DropDownName on the base does not
                // change it.
                DropdownName = dropdownItemBase.DropDownName;
            }

            public DropdownItem(string dropdownName)
            {
                DropdownName = dropdownName;
                DropdownItemBase = new DropdownItemBase();
            }

            #endregion
        }

        #endregion

        #region Nested type: Plugin

        /// <summary>
        /// Holds a plugin's display name and its assembly name. The assembly name is the key
        /// SelectedPlugin passes to the dropdown lookup.
        /// </summary>
        public class Plugin
        {
            #region Properties

            public string PluginName { get; set; }

            public string PluginAssembly { get; set; }

            #endregion

            #region ctor

            public Plugin(IPlugin plugin)
            {
                PluginName = plugin.GetDisplayName();
                PluginAssembly = plugin.GetAssemblyName();
            }

            public Plugin(string listItem)
            {
                PluginName = listItem;
                // The placeholder plugin has no assembly, so selecting it produces a dropdown list
                // with only the placeholder.
                PluginAssembly = string.Empty;
            }

            #endregion
        }

        #endregion
    }
}
