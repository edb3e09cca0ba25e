/*
 * A WPF user control that serves as this plugin's profile editor. Load wraps the given profile in
 * a WindowsUpdateViewModel and makes it the DataContext, so the XAML bindings read and write the
 * profile object directly. GetErrorReporter returns that same view model, so it gives null until
 * Load has succeeded.
 */
using System;
using System.Xml;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Controls
{
    public partial class WindowsUpdate : UserControl, IEditor
    {
        #region Fields
        /// <summary>
        /// Set by Load and shared with GetErrorReporter; it is also the control's DataContext.
        /// </summary>
        WindowsUpdateViewModel _viewModel;
        #endregion

        #region Constructor
        public WindowsUpdate()
        {
            InitializeComponent();
        }
        #endregion

        #region Load
        public Result Load(Object profile, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                //Set up view model for usercontrol data bindinding
                if (profile == null)
                    return new Result() { Success = false, ErrorMessage = "The currently-loaded plugin was given a null profile." };

                _viewModel = new WindowsUpdateViewModel(profile as BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml.WindowsUpdate, sharedData);
                DataContext = _viewModel;

                return new Result() { Success = true };
            }
            catch (Exception ex)
            {
                // Exceptions become a failed Result instead of propagating, and the message embeds
                // the exception's full text.
                return new Result() { Success = false, ErrorMessage = String.Format("Exception loading profile into editor: {0}.", ex) };
            }
        }

        public IErrorReporter GetErrorReporter()
        {
            return _viewModel;
        }
        #endregion
    }
}
