using System.Windows.Input;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    /// <summary>A button of the sidebar: a plugin tab or a start-screen action.</summary>
    public class SidebarButtonViewModel : ViewModelBase
    {
        private bool _isActive;

        public string Text { get; set; }

        public string TextIcon { get; set; }

        public ICommand OnClick { get; set; }

        public IErrorReporter ErrorReporter { get; set; }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                OnPropertyChanged(() => IsActive);
            }
        }
    }

    /// <summary>A recent or default profile on the start screen.</summary>
    public class ProfileButtonViewModel : ViewModelBase
    {
        public string Filename { get; set; }

        public string Text { get; set; }

        public string ImageSource { get; set; }

        public ICommand OnClick { get; set; }
    }

    /// <summary>A button of a dialog and the result it gives.</summary>
    public class DialogButtonViewModel<TResult> : ViewModelBase
    {
        public string Caption { get; set; }

        public TResult Value { get; set; }

        public bool IsDefault { get; set; }

        public ICommand ButtonClickCommand { get; set; }
    }

    /// <summary>The settings menu of the main window.</summary>
    public class SettingsMenuViewModel : ViewModelBase
    {
    }
}
