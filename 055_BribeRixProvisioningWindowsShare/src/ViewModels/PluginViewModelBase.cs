using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    /// <summary>
    /// Base of the plugin editors' view models: tells the main UI whether the editor has fields
    /// needing attention.
    /// </summary>
    public class PluginViewModelBase : ViewModelBase, IErrorReporter
    {
        private bool _hasUiErrors;

        public bool HasUiErrors
        {
            get { return _hasUiErrors; }
            set
            {
                _hasUiErrors = value;
                OnPropertyChanged(() => HasUiErrors);
            }
        }
    }
}
