namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Controls
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using log4net;
    using BribeRix.Provisioning.Portable.Core;
    using BribeRix.Provisioning.Portable.Core.Interfaces;
    using BribeRix.Provisioning.Portable.Core.Xml;
    using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.ViewModels;
    using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml;
    using BribeRix.Provisioning.Windows.Shared.Util;

    /// <summary>
    /// Interaction logic for OperatingSystem.xaml
    /// </summary>
    public partial class OperatingSystem : UserControl, IEditor
    {
        /// <summary>
        /// log4net logger
        /// </summary>
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // this object is bounded to the OS tab
        private ViewModels.OperatingSystemViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="OperatingSystem" /> class.
        /// </summary>
        public OperatingSystem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Method to disable data grid selection (row-highlighting)
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Arguments of the event</param>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // BeginInvoke only queues the call, so this try covers queuing. An exception inside
            // DisableGridSelection is raised later on the dispatcher, outside this handler.
            try
            {
                // Just-in-time disable of selection, otherwise it will interfere
                // with dropdown functionality.
                Dispatcher.BeginInvoke(new Action<object, SelectionChangedEventArgs>(DataGridUtility.DisableGridSelection), sender, e);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception suppressing data grid selection from OS tab: {0}", ex);
            }
        }

        /// <summary>
        /// When the ScreenSave Button is clicked, open the file explorer and select a file
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Arguments of the event</param>
        private void ScreenSaverButton_OnClick(object sender, RoutedEventArgs e)
        {
            // An empty box opens the general dialog and keeps the box unchanged when the returned
            // path is blank.
            string newPath;

            // If there is no path already in there, then open the general fileDialog
            if (string.IsNullOrWhiteSpace(this.ScreenSaverTextBox.Text))
            {
                newPath = FileDialogUtility.GetScreensaverFilePath();

                if (!string.IsNullOrWhiteSpace(newPath))
                {
                    this.ScreenSaverTextBox.Text = newPath;
                }
            }
            else // Open with the Directory of the current path
            {
                // A non-empty box starts the dialog from the current path. Whatever OpenFile
                // returns is written back without the blank check used above.
                newPath = FileDialogUtility.OpenFile("Screen saver (.scr)|*.scr", ScreenSaverTextBox.Text, ".scr");

                ScreenSaverTextBox.Text = newPath;
            }
        }

        /// <summary>
        /// When the wallpaper Button is clicked, open the file explorer and select the file
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Arguments of the event</param>
        private void WallpaperButton_OnClick(object sender, RoutedEventArgs e)
        {
            string newPath;

            // This follows the same two paths as the screensaver button, with ".jpg" as the
            // default extension.
            if (string.IsNullOrWhiteSpace(this.WallpaperTextBox.Text))
            {
                newPath = FileDialogUtility.GetWallpaperFilePath();

                if (!string.IsNullOrWhiteSpace(newPath))
                {
                    WallpaperTextBox.Text = newPath;
                }
            }
            else // Open with the Directory of the current path
            {
                newPath = FileDialogUtility.OpenFile("Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png", WallpaperTextBox.Text, ".jpg");
                WallpaperTextBox.Text = newPath;
            }
        }

        /// <summary>
        /// Only numbers can be typed in the numeric text boxes.
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e">Arguments of the event</param>
        private void TextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            BribeRix.Provisioning.Windows.Shared.Util.KeyboardUtility.NumbersOnly(e);
        }

        /// <summary>
        /// Loads the specified configuration.
        /// This method is in charge of populating the user interface with the provided profile.
        /// </summary>
        /// <param name="profile">Profile to be loaded.</param>
        /// <param name="sharedData">Reference to the shared information across editors.</param>
        /// <returns>
        /// Returns the result of the load operation
        /// </returns>
        public Result Load(object profile, Shared sharedData)
        {
            try
            {
                // Only null is rejected here. A profile of another type becomes null through 'as'
                // and is handed to the view model as null.
                if (profile == null)
                {
                    // Returning early leaves the previous view model and DataContext in place.
                    return new Result { Success = false, ErrorMessage = "The currently-loaded plugin was given a null profile." };
                }

                // Create a viewmodel and pass the model.
                _viewModel = new OperatingSystemViewModel(profile as Xml.OperatingSystem, sharedData);

                // Set datacontext
                this.DataContext = _viewModel;
            }
            catch (Exception ex)
            {
                // The full exception, including its stack trace, goes into the error message.
                return new Result { Success = false, ErrorMessage = string.Format("Exception loading profile into editor: {0}.", ex) };
            }

            return new Result { Success = true };
        }

        /// <summary>
        /// Gets the error reporter.
        /// </summary>
        /// <returns>
        /// Returns the error reporter.
        /// </returns>
        public IErrorReporter GetErrorReporter()
        {
            // This is null until Load has created a view model.
            return _viewModel;
        }
    }
}
