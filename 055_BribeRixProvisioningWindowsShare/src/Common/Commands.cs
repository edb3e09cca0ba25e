using System.Windows.Input;

namespace BribeRix.Provisioning.Windows.Shared.Common
{
    /// <summary>
    /// Application-wide routed commands. View models raise them; the main window handles them
    /// through its command bindings (and a dialog window handles CloseDialog).
    /// </summary>
    public static class Commands
    {
        public static readonly ICommand UnsavedChanges = new RoutedCommand("UnsavedChanges", typeof(Commands));
        public static readonly ICommand SavedChanges = new RoutedCommand("SavedChanges", typeof(Commands));
        public static readonly ICommand FadeOut = new RoutedCommand("FadeOut", typeof(Commands));
        public static readonly ICommand FadeIn = new RoutedCommand("FadeIn", typeof(Commands));
        public static readonly ICommand CloseDialog = new RoutedCommand("CloseDialog", typeof(Commands));
        public static readonly ICommand Provision = new RoutedCommand("Provision", typeof(Commands));
        public static readonly ICommand DoneProvisioning = new RoutedCommand("DoneProvisioning", typeof(Commands));
    }
}
