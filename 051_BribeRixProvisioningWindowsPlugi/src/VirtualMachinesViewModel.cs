/*
 * Manages the editable list of virtual machines for a plugin screen, keeping an observable
 * collection of per-machine view models alongside the serialized Xml.VMs list they were built
 * from. The add and remove commands change both lists. A handler on the collection's change event
 * also applies changes to the serialized list and marks the configuration as unsaved. The edit and
 * stop-editing commands set or clear the selected machine, and most actions recompute HasUiErrors
 * from the view models. Separately, a refresh command queries the local Hyper-V host through
 * PowerShell and publishes each VM name with the switch its adapter uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Management.Automation;
using System.Threading.Tasks;
using System.Windows.Input;
using log4net;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualMachines.ViewModels
{
  public class VirtualMachinesViewModel : PluginViewModelBase
  {
     private readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
     private readonly Portable.Core.Xml.Shared _sharedData;

    private readonly Xml.VMs _vms;
    private ObservableCollection<VirtualMachineViewModel> _virtualMachines;
    private ICommand _addVirtualMachineCommand;
    private ICommand _editVirtualMachineCommand;
    private ICommand _removeVirtualMachineCommand;
    private ICommand _refreshVirtualmachinesCommand;
    private VirtualMachineViewModel _selectedVirtualMachineViewModel;
    private ICommand _stopEditingViewModelCommand;
    private bool _vlanEnable;
    private bool _isRefreshing;
    /// <summary>
    /// Starts as an empty list so GetExistingVMs can append to it before any refresh; the same
    /// instance is what GetExistingVMs returns.
    /// </summary>
    private List<ExistingVirtualMachines> _myList = new List<ExistingVirtualMachines>();

    public bool IsRefreshing
    {
        get
        {
            return _isRefreshing;
        }

        set
        {
            // The notification is raised on every set, even when the value does not change.
            _isRefreshing = value;
            OnPropertyChanged(() => IsRefreshing);
        }
    }

    /// <summary>
    /// Becomes true once GetExistingVMs finds at least one named VM; nothing in this class sets it
    /// back to false.
    /// </summary>
    public bool VlanEnable
    {
        get
        {
            return _vlanEnable;
        }
    }

    public List<ExistingVirtualMachines> myList
    {
        get
        {
            return _myList;
        }

        set
        {
            _myList = value;
            OnPropertyChanged(() => myList);
        }
    }

    public VirtualMachinesViewModel(Xml.VMs vms, Portable.Core.Xml.Shared shared)
    {
      _vms = vms;
      _sharedData = shared;

      // convert virtualmachines from the config file to a list of viewmodels
      var virtualMachines = _vms.VirtualMachines.Select(virtualMachine => new VirtualMachineViewModel(virtualMachine)).ToList();

      // set up the internal collection of view models
      _virtualMachines = new ObservableCollection<VirtualMachineViewModel>(virtualMachines);
      // Subscribed only after the collection is filled, so the initial items never reach the
      // handler or mark the configuration as unsaved.
      _virtualMachines.CollectionChanged += OnUICollectionUpdate;
      CheckForErrors();
    }

    public List<ExistingVirtualMachines> GetExistingVMs()
    {
        // Each result row is one network adapter, so a VM with two adapters produces two entries
        // in the list.
        string script = "Get-VM | Select -Expandproperty NetworkAdapters | Select Switchname,VMName ";
        var ps1 = PowerShell.Create().AddScript(script);
        var existingVirtualMachines = ps1.Invoke().ToList();

      // Having to manipulate the raw data this way because the network adapters don't always show up at the same index
      foreach (dynamic vMachines in existingVirtualMachines)
        {
            bool notConnected = false;
            string switchname = vMachines.SwitchName;
            // A null or empty switch name is shown as a label instead: an adapter with no switch
            // on VM "A" yields the entry ("A", "Not Connected to VLAN").
            if (String.IsNullOrEmpty(switchname))
            {
                notConnected = true;
            }
      string vmName = vMachines.VMName;
      // Rows without a VM name are skipped entirely and do not set _vlanEnable.
      if (!String.IsNullOrEmpty(vmName))
            {
                myList.Add(new ExistingVirtualMachines { VMName = vmName, ConnectedVlan = (notConnected ? "Not Connected to VLAN" : switchname) });
                _vlanEnable = true;
            }
        }

        // Entries are appended to the existing list rather than replacing it, so callers must
        // clear it first to avoid duplicates, as RefreshVirtualmachines does.
        return myList;
    }

    // add 'watcher' for collection changes in the UI.
    public void OnUICollectionUpdate(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Every action other than Remove, including Replace, Move and Reset, takes the add branch.
      // Exceptions are logged rather than rethrown, and in that case the unsaved-changes command
      // does not run.
      try
      {
        // if we are removing item from the UI collection also make changes to the Xml Serialized collection
        if (e.Action == NotifyCollectionChangedAction.Remove)
        {
          _vms.VirtualMachines.RemoveAll(user => e.OldItems.Contains(user));
        }
        else
        {
          // otherwise add all new UI models to the Xml Serialized collection
          _vms.VirtualMachines.AddRange(e.NewItems.OfType<Xml.VirtualMachine>());
        }

        // change UI to show unsaved changes
        Commands.UnsavedChanges.Execute(null);
      }
      catch (Exception exception)
      {
        _log.ErrorFormat("Exception updating virtual machine collection: {0}", exception);
      }
    }

    public ICommand AddVirtualMachineCommand
    {
      // Each command is created on first access and then cached, so every binding receives the
      // same instance.
      get { return _addVirtualMachineCommand ?? (_addVirtualMachineCommand = new ActionCommand(AddVirtualMachine)); }
    }

    public ICommand RemoveVirtualMachineCommand
    {
      get { return _removeVirtualMachineCommand ?? (_removeVirtualMachineCommand = new ParameterCommand(RemoveVirtualMachine)); }
    }

    public ICommand EditVirtualMachineCommand
    {
      get { return _editVirtualMachineCommand ?? (_editVirtualMachineCommand = new ParameterCommand(EditVirtualMachine)); }
    }

    public ICommand StopEditingVirtualMachineCommand
    {
      get { return _stopEditingViewModelCommand ?? (_stopEditingViewModelCommand = new ActionCommand(StopEditingVirtualMachine)); }
    }

    public ICommand RefreshVirtualmachinesCommand
    {
      get
      {
        if (_refreshVirtualmachinesCommand == null)
        {
          _refreshVirtualmachinesCommand = new ActionCommand(RefreshVirtualmachines);
        }

        return _refreshVirtualmachinesCommand;
      }
    }

    public ObservableCollection<VirtualMachineViewModel> VirtualMachines
    {
      get { return _virtualMachines; }
    }

    public bool IsVirtualMachineSelected
    {
      get { return _selectedVirtualMachineViewModel != null; }
    }

    public VirtualMachineViewModel SelectedVirtualMachineViewModel
    {
      get { return _selectedVirtualMachineViewModel; }
      set
      {
        // Both notifications are raised because IsVirtualMachineSelected is derived from this
        // field.
        _selectedVirtualMachineViewModel = value;
        OnPropertyChanged(() => SelectedVirtualMachineViewModel);
        OnPropertyChanged(() => IsVirtualMachineSelected);
      }
    }

    /// <summary>
    /// Positions are one-based: with three machines already present, the new machine gets Position
    /// 4.
    /// </summary>
    private void AddVirtualMachine()
    {
      // set the position based on the number of items currently existing
      var position = _vms.VirtualMachines.Count + 1;

      // create a new underlying object
      var virtualMachine = new Xml.VirtualMachine()
      {
        Position = position
      };

      // The serialized object is added first. Adding its view model next raises CollectionChanged,
      // which runs OnUICollectionUpdate and marks the configuration as unsaved.
      _vms.VirtualMachines.Add(virtualMachine);

      var virtualMachineViewModel = new VirtualMachineViewModel(virtualMachine);
      VirtualMachines.Add(virtualMachineViewModel);
      CheckForErrors();
    }

    private void RemoveVirtualMachine(object sender)
    {
      try
      {
        var userVm = sender as VirtualMachineViewModel;

        if (userVm != null)
        {
          // The serialized entry is found by its position, which matches the view model's index.
          // If none matches, the view model also stays in the list.
          var index = VirtualMachines.IndexOf(userVm);
          // An index of -1 means the view model is not in the collection, and an index past the
          // serialized count has no entry. Both give null, so nothing is removed.
          var xmlVm = index >= 0 && index < _vms.VirtualMachines.Count ? _vms.VirtualMachines[index] : null;

          if (xmlVm != null)
          {
            // The serialized entry is removed first. Removing the view model afterwards raises a
            // Remove action in OnUICollectionUpdate.
            _vms.VirtualMachines.Remove(xmlVm);
            VirtualMachines.Remove(userVm);
          }
        }
        else
        {
          _log.Warn("Tried to remove something from the Virtual Machines list that wasn't a VirtualMachineViewModel.");
        }
        // Runs even when nothing was removed or the sender had the wrong type.
        CheckForErrors();
      }
      catch (Exception exception)
      {
        _log.ErrorFormat("Exception removing virtual machine: {0}", exception);
        ShowError("Could not remove virtual machine", "Error removing virtual machine. Please see log for details.");
      }
    }

    private void EditVirtualMachine(object sender)
    {
      try
      {
        var userVm = sender as VirtualMachineViewModel;
        
        if (userVm != null)
        {
          SelectedVirtualMachineViewModel = userVm;
          // Called on the newly selected view model, after the selection notifications have been
          // raised.
          SelectedVirtualMachineViewModel.GetCurrentlyConnectedVlan();
        }
        else
        {
          _log.Warn("Tried to edit something from the Virtual Machine list that wasn't a VirtualMachineViewModel.");
        }
        CheckForErrors();
      }
      catch (Exception exception)
      {
        _log.ErrorFormat("Exception editing virtual machine: {0}", exception);
        ShowError("Could not remove virtual machine", "Error editing virtual machine. Please see log for details.");
      }
    }

    private void StopEditingVirtualMachine()
    {
      // Clearing the selection also reports IsVirtualMachineSelected as false through the setter's
      // second notification.
      SelectedVirtualMachineViewModel = null;
      CheckForErrors();
    }

    /// <summary>
    /// The PowerShell query runs synchronously before the first await, so the calling thread waits
    /// for it to finish.
    /// </summary>
    private async void RefreshVirtualmachines()
    {
      IsRefreshing = true;
      // Cleared first because GetExistingVMs appends to this same list instead of starting a new
      // one.
      myList.Clear();
      var existingVirtualMachines = GetExistingVMs();
      // The assigned list is a new instance, and the setter raises the change notification so
      // bindings re-read its new contents.
      myList = new List<ExistingVirtualMachines>(existingVirtualMachines);
      // Raises a second notification for myList on top of the one the setter already raised.
      OnPropertyChanged(() => myList);


      // IsRefreshing stays true for a further 200 ms after the new list is published.
      await Task.Delay(TimeSpan.FromMilliseconds(200));
      IsRefreshing = false;
    }

    private void CheckForErrors()
    {
      // Any returns false on an empty collection, so having no machines means no UI errors.
      HasUiErrors = _virtualMachines.Any(virtualMachine => virtualMachine.HasUiErrors);
    }
  }
}
