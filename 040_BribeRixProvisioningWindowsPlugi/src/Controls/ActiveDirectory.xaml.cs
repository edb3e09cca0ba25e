using System;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Controls
{
    public partial class ActiveDirectory : IEditor
    {
        /// <summary>
        ///     Main View Model. This acts as the data source for the view.
        /// </summary>
        private ActiveDirectoryViewModel _viewModel;

        #region Constructors

        /// <summary>
        ///     Default constructor
        /// </summary>
        public ActiveDirectory()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     This is the method that is called by reflection when Modality starts up.
        ///     You can initialize data and do anything in here that you want.
        /// </summary>
        /// <param name="profile">
        ///     The plugin class so that we can put plugin-specific settings to the GUI control.
        ///     SharedDataProvider so that we can give shared data to the editor.
        /// </param>
        /// <returns>
        ///     Result.Success: indicates whether the Load was OK
        /// </returns>
        public Result Load(object profile, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                // A null profile is reported as a failed Result instead of being thrown.
                if (profile == null)
                {
                    return new Result
                    {
                        Success = false,
                        ErrorMessage = "The currently-loaded plugin was given a null profile."
                    };
                }

                // A profile of any other type becomes null through "as". The view model
                // constructor then throws, and the catch below turns that into a failed Result.
                _viewModel = new ActiveDirectoryViewModel(profile as ActiveDirectoryWorkgroup, sharedData);
                // The view model must exist before it becomes the DataContext, so the bindings
                // never see a null source.
                DataContext = _viewModel;

                var result = new Result();
                result.Success = true;
                return result;
            }
            catch (Exception e)
            {
                return new Result
                {
                    Success = false,
                    ErrorMessage = $"Exception loading profile into editor: {e}."
                };
            }
        }

        /// <summary>
        ///     Returns the plugin view model which acts like an error reporter for the main UI.
        /// </summary>
        /// <returns>Current view model</returns>
        public IErrorReporter GetErrorReporter()
        {
            // This is null until Load succeeds.
            return _viewModel;
        }

        #endregion
    }
}
