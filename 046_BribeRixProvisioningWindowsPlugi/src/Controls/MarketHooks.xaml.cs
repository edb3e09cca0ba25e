/*
 * A WPF editor control for a market-hooks profile. Load builds a view model from the profile and
 * the shared data and makes it the DataContext, so the bindings only work after a successful Load.
 * GetErrorReporter hands back that same view model. The button lets the user pick a PowerShell
 * file path for the text box.
 */
using BribeRix.Provisioning.Windows.Plugins.MarketHooks.Xml;
using System;
using System.Windows;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.MarketHooks.ViewModels;
using MarketHooks = BribeRix.Provisioning.Windows.Plugins.MarketHooks.Xml.MarketHooks;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.MarketHooks.Controls
{
    /// <summary>
    /// Interaction logic for MarketHooks.xaml
    /// </summary>
    public partial class MarketHooks : UserControl, IEditor
    {
        #region Private Properties
        /// <summary>
        /// Set only by Load, so it stays null until Load gets past the null-profile check.
        /// </summary>
        private MarketHooksViewModel _viewModel;
        #endregion

        public MarketHooks()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void MarketHookButton_OnClick(object sender, RoutedEventArgs e)
        {
            var fileName = FileDialogUtility.GetPowerShellFilePath();

            // A null or empty path leaves the text box's current value unchanged.
            if (!string.IsNullOrEmpty(fileName))
            {
                this.MarkeTextBox.Text = fileName;  
            }
        }
        #endregion
        #region IEditor Interface

        public Result Load(object profile, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                if (profile == null)
                {
                    return new Result
                    {
                        Success = false,
                        ErrorMessage = @"The currently-loaded plugin was given a null profile."
                    };
                }

                // The as-cast yields null for any other profile type, and that null is passed on
                // to the view model rather than rejected here.
                this._viewModel = new MarketHooksViewModel(profile as Xml.MarketHooks, sharedData);
                this.DataContext = _viewModel;
                return new Result { Success = true };
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed Result carrying the exception text, so callers
                // never see Load throw.
                return new Result
                {
                    Success = false,
                    ErrorMessage = string.Format(@"Exception loading profile into editor: {0}.", ex)
                };
            }
        }

        public IErrorReporter GetErrorReporter()
        {
            // Returns null if Load has not yet built a view model.
            return this._viewModel;
        }
        #endregion
    }
}
