#pragma warning disable 1591
#pragma warning restore 1591

namespace BribeRix.Provisioning.Windows.Plugins.BackUp.Controls
{
    using System;
    using System.Windows.Controls;
    using BribeRix.Provisioning.Portable.Core;
    using BribeRix.Provisioning.Portable.Core.Interfaces;
    using BribeRix.Provisioning.Portable.Core.Xml;
    using BribeRix.Provisioning.Windows.Plugins.BackUp.ViewModels;

    public partial class BackUp : UserControl, IEditor
    {
        private BackUpViewModel _viewModel;

        /// <summary>
        /// Handler for the target ComboBox's DropDownOpened, so the list is rebuilt every time it
        /// opens. It uses _viewModel, so Load must have succeeded first.
        /// </summary>
        private void RefreshDropdown(object sender, EventArgs e){
            var deviceList = _viewModel.GetBackupTargetList();
            _viewModel.BackUpTargetList = deviceList;
        }

        public BackUp()
        {
            this.InitializeComponent();
        }

        #region IEditor Implementation

        /// <summary>
        ///     Used to retrieve the class which validates the input of the current editor.  By using this instead of the
        ///     IValidate interface it means that any ErrorReporter object (which knows how to add and remove error
        ///     messages) can be provided.
        /// </summary>
        /// <returns>An object that can add, remove and check for errors with the current editor/model.</returns>
        public IErrorReporter GetErrorReporter()
        {
            // This is null until Load has run.
            return this._viewModel;
        }
        /// <summary>
        ///     Loads the profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="sharedData">The shared data.</param>
        /// <returns>Whether the profile was loaded or not.</returns>
        public Result Load(object profile, Shared sharedData)
        {
            try{
                // Some plugins have null profiles when being added.
                if (profile == null){
                    return new Result{
                        Success = false,
                        ErrorMessage = "The currently-loaded plugin was given a null profile."
                    };
                }

                // The "as" cast gives null when the profile is some other type, and the view model
                // then receives null rather than this throwing.
                this._viewModel = new BackUpViewModel(profile as BribeRix.Provisioning.Windows.Plugins.BackUp.Xml.BackUp, sharedData);
                // The XAML binds the dropdown to BackUpTargetList, which only resolves once this
                // view model is the DataContext.
                this.DataContext = this._viewModel;

                return new Result{
                    Success = true
                };
            }
            catch (Exception exception){
                // Formatting the exception with {0} includes its type, message and stack trace.
                return new Result{
                    Success = false,
                    ErrorMessage = string.Format("Exception loading profile into editor: {0}.", exception)
                };
            }
        }

        #endregion
    }
}
