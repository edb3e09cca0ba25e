/*
 * Adds nothing to PluginViewModelBase; the lockdown editor binds to it and returns it as its error
 * reporter.
 */
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.ViewModels
{
    public class EmbeddedLockdownViewModel : PluginViewModelBase
    {
        public EmbeddedLockdownViewModel()
        {
        }
    }
}
