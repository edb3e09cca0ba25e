using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using VirtualSwitchXml = BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Xml.VirtualSwitch;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.ViewModels
{
    /// <summary>
    /// Edits the virtual switches section: one VirtualSwitchViewModel per switch; the tab needs
    /// attention while any switch does.
    /// </summary>
    public class VirtualSwitchesViewModel : PluginViewModelBase
    {
        private readonly Xml.VirtualSwitches _virtualSwitches;

        public VirtualSwitchesViewModel(Xml.VirtualSwitches virtualSwitches, Portable.Core.Xml.Shared sharedData)
        {
            _virtualSwitches = virtualSwitches;
            Switches = new ObservableCollection<VirtualSwitchViewModel>();
            foreach (var virtualSwitch in virtualSwitches.Switches)
            {
                Add(new VirtualSwitchViewModel(virtualSwitch));
            }

            CheckForErrors();
        }

        public ObservableCollection<VirtualSwitchViewModel> Switches { get; private set; }

        /// <summary>Adds a switch to the profile and the list.</summary>
        public void AddSwitch()
        {
            var virtualSwitch = new VirtualSwitchXml();
            _virtualSwitches.Switches.Add(virtualSwitch);
            Add(new VirtualSwitchViewModel(virtualSwitch));
            CheckForErrors();
        }

        private void Add(VirtualSwitchViewModel viewModel)
        {
            viewModel.PropertyChanged += OnSwitchChanged;
            Switches.Add(viewModel);
        }

        private void OnSwitchChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasUiErrors")
            {
                CheckForErrors();
            }
        }

        private void CheckForErrors()
        {
            HasUiErrors = Switches.Any(s => s.HasUiErrors);
        }
    }
}
