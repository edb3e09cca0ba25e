/*
 * Holds a section's name and icon string, both set once by the constructor and readable but not
 * settable by outside code afterward.
 */
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public class ProvisioningSectionViewModel : ViewModelBase
    {
        public string Name { get; private set; }

        public string Icon { get; private set; }

        public ProvisioningSectionViewModel(string name, string icon)
        {
            Name = name;
            Icon = icon;
        }
    }
}
