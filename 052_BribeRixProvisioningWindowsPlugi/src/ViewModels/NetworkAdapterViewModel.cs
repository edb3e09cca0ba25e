/*
 * Holds one adapter choice: Name is the value that gets stored, and DisplayName is the text shown
 * for it.
 */
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.ViewModels
{
    public class NetworkAdapterViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}
