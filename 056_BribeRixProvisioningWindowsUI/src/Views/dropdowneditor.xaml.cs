/*
 * Code-behind for the WPF views and windows of the provisioning UI. Most classes only call
 * InitializeComponent, and some also create their own view model and set it as DataContext. Event
 * handlers clear list selections so those lists act as read-only displays, forward profile button
 * clicks to the command on the clicked element's data context, or toggle the editor's
 * unsaved-changes flag. Dialog answers are stored in public static fields, which are shared by
 * every instance and keep their value after the window closes. Handlers that catch exceptions log
 * them through log4net and do not rethrow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BribeRix.Provisioning.Windows.UI.ViewModels;
using log4net;


namespace BribeRix.Provisioning.Windows.UI.Views
{
    /// <summary>
    ///     Interaction logic for DropdownEditor.xaml
    /// </summary>
    public partial class DropdownEditor : UserControl
    {
        public DropdownEditor()
        {
            InitializeComponent();
        }
    }
    public partial class NewEditorView : UserControl
    {
        /// <summary>
        /// The logger is named after the declaring type, NewEditorView, which is resolved by
        /// reflection when the field is initialised.
        /// </summary>
        log4net.ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public NewEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Routed command handler. It sets UnsavedChanges only when DataContext is a
        /// NewEditorViewModel and does nothing for any other data context. An exception from the
        /// property setter is logged and swallowed, so the command never fails visibly.
        /// </summary>
        private void UnsavedChanges_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                BribeRix.Provisioning.Windows.UI.ViewModels.NewEditorViewModel viewModel = DataContext as BribeRix.Provisioning.Windows.UI.ViewModels.NewEditorViewModel;
                if (viewModel != null)
                {
                    viewModel.UnsavedChanges = true;
                }
            }
            catch (Exception exception)
            {
                _log.ErrorFormat("Exception marking the tab as having unsaved changes: {0}", exception);
            }
        }

        /// <summary>
        /// Counterpart to UnsavedChanges_Executed. It clears the same flag under the same
        /// DataContext check.
        /// </summary>
        private void SavedChanges_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                BribeRix.Provisioning.Windows.UI.ViewModels.NewEditorViewModel viewModel = DataContext as BribeRix.Provisioning.Windows.UI.ViewModels.NewEditorViewModel;
                if (viewModel != null)
                {
                    viewModel.UnsavedChanges = false;
                }
            }
            catch (Exception exception)
            {
                _log.ErrorFormat("Exception marking the tab as having saved changes: {0}", exception);
            }
        }
    }
    public partial class NewStartView : UserControl
    {
        private readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public NewStartView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resetting SelectedIndex to -1 after every selection means no item stays highlighted, so
        /// the list only displays items and their buttons.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listView = sender as ListView;
            if (listView != null)
            {
                listView.SelectedIndex = -1;
            }
        }

        private void ProfileButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The direct cast throws if sender is not a FrameworkElement, and the catch below
                // logs that case. A data context of another type, or a null OnClick, is skipped
                // silently. The command runs with a null parameter.
                var button = ((FrameworkElement) sender).DataContext as Shared.ViewModels.ProfileButtonViewModel;
                if (button != null)
                {
                    if (button.OnClick != null)
                    {
                        button.OnClick.Execute(null);
                    }
                }
            } 
            catch (Exception e_)
            {
                _log.ErrorFormat("Exception after selecting profile: {0}", e_);                
            }
        }
    }
    /// <summary>
    /// Interaction logic for NewProfileView.xaml
    /// </summary>
    public partial class NewProfileView : UserControl
    {
        public NewProfileView()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// Interaction logic for password.xaml
    /// </summary>
    public partial class password : Window
    {

        /// <summary>
        /// The password box gets focus straight away, and a new PasswordViewModel becomes the
        /// binding source.
        /// </summary>
        public password()
        {
            InitializeComponent();
            namePasswordBox.Focus();
            PasswordViewModel view = new PasswordViewModel();
            DataContext = view;

        }



        private void close_Click(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the whole process with exit code 0, not just this window.
            Environment.Exit(0);


        }

        /// <summary>
        /// The check reads the live keyboard state through Keyboard.IsKeyDown instead of e.Key. A
        /// separate PasswordViewModel is created here, not the DataContext instance, and it
        /// receives the typed password before Restage is called.
        /// </summary>
        private void namePasswordBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Return))
            {
                PasswordViewModel Password1 = new PasswordViewModel
                {
                    PasswordText = namePasswordBox.Password
                };

                Password1.Restage();
            }
        }

    }
    /// <summary>
    ///     Interaction logic for ProvisioningView.xaml
    /// </summary>
    public partial class ProvisioningView : UserControl
    {
        log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ProvisioningView()
        {
            // InitializeComponent must run first because it creates resultsList. The handler is
            // then attached to the list's Items collection, so it fires on every add, remove or
            // reset.
            InitializeComponent();
            ((System.Collections.Specialized.INotifyCollectionChanged)resultsList.Items).CollectionChanged += ResultsList_CollectionChanged;
        }

        /// <summary>
        /// On any change to the results list, including a removal or reset, the step viewer scrolls
        /// to the bottom so the newest step stays in view. A scrolling error is only logged.
        /// </summary>
        private void ResultsList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                this.stepScrollViewer.ScrollToEnd();
            }
            catch (Exception exception)
            {
                _log.ErrorFormat("Error scrolling to the bottom of the provisioning results: {0}", exception);
            }
        }

        /// <summary>
        /// Setting SelectedItem to null undoes every selection, so provisioning results cannot be
        /// selected.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var listView = sender as ListView;
                if (listView != null)
                {
                    listView.SelectedItem = null;
                }
            }
            catch (Exception exception)
            {
                _log.ErrorFormat("Exception suppressing listview selection from Provisioning view: {0}", exception);
            }
            
        }

    }
    /// <summary>
    /// Interaction logic for ReImage.xaml
    /// </summary>
    public partial class ReImage : Window
    {
        /// <summary>
        /// This value is shared by all ReImage instances and outlives the window. It is false until
        /// a button is pressed, and closing the window any other way leaves the previous answer in
        /// place.
        /// </summary>
        public static bool _automaticprovision;
        public ReImage()
        {
            InitializeComponent();
        }



        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            _automaticprovision = true;
            Close();

        }

        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            _automaticprovision = false;
            Close();
        }
    }

    /// <summary>
    /// Interaction logic for ReleaseCandidate.xaml
    /// </summary>
    public partial class ReleaseCandidate : Window
    {
        /// <summary>
        /// Within this class the field is only ever set to true, so a true value from an earlier
        /// dialog persists.
        /// </summary>
        public static bool _rcOK;
        public ReleaseCandidate()
        {
            InitializeComponent();
            ReleaseCandidateViewModel rc = new ReleaseCandidateViewModel();
            DataContext = rc;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _rcOK = true;
            Close();
        }
    }
    /// <summary>
    ///     Interaction logic for SettingsMenu.xaml
    /// </summary>
    public partial class SettingsMenu : UserControl
    {
        /// <summary>
        /// Registered with a default of false, so the property reads false until it is set or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty ShowDropdownEditorButtonProperty =
            DependencyProperty.Register("ShowDropdownEditorButton", typeof(bool), typeof(SettingsMenu),
                                        new FrameworkPropertyMetadata(default(bool)));
        public SettingsMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The CLR wrapper goes through GetValue and SetValue so that bindings, styles and the
        /// registered default all apply.
        /// </summary>
        public bool ShowDropdownEditorButton
        {
            get { return (bool) GetValue(ShowDropdownEditorButtonProperty); }
            set { SetValue(ShowDropdownEditorButtonProperty, value); }
        }
    }
    /// <summary>
    /// Interaction logic for Splash.xaml
    /// </summary>
    public partial class Splash : Window
    {
        
        /// <summary>
        /// The splash window creates its own SplashViewModel as its data context.
        /// </summary>
        public Splash()
        {
            InitializeComponent();           
            SplashViewModel splash = new SplashViewModel();
            DataContext = splash;
          
        }
    }

    /// <summary>
    ///     Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView : UserControl
    {
        private readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public StartView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Same approach as NewStartView: resetting the index to -1 keeps items from staying
        /// selected.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listView = sender as ListView;
            if (listView != null)
            {
                listView.SelectedIndex = -1;
            }
        }
        
        /// <summary>
        /// Identical to the NewStartView handler. A wrong sender type or a failing command is
        /// logged and does not propagate.
        /// </summary>
        private void ProfileButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = ((FrameworkElement)sender).DataContext as Shared.ViewModels.ProfileButtonViewModel;
                if (button != null)
                {
                    if (button.OnClick != null)
                    {
                        button.OnClick.Execute(null);
                    }
                }
            }
            catch (Exception e_)
            {
                _log.ErrorFormat("Exception after selecting profile: {0}", e_);
            }
        }
    }
}
