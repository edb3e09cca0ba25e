/*
 * WPF editor control for a wireless profile. Load wraps the given profile in a WirelessViewModel,
 * binds it as the DataContext and reports the outcome as a Result instead of throwing.
 * GetErrorReporter returns that same view model, so Load must run first.
 */
using System;
using System.Windows.Controls;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.Wireless.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.Wireless.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Wireless.Controls
{
    /// <summary>
    /// Interaction logic for Wireless.xaml
    /// </summary>
    public partial class Wireless : IEditor
    {
        /// <summary>
        /// Assigned only in Load, and stays null until a load gets past the null check.
        /// </summary>
        private WirelessViewModel _viewModel;

        public Wireless()
        {
            InitializeComponent();
        }

        public Result Load(object profile, Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                if (profile == null)
                {
                    return new Result{Success = false, ErrorMessage = "The currently-loaded plugin was given a null profile."};
                }

                _viewModel = new WirelessViewModel(profile as Xml.Wireless);
                DataContext = _viewModel;
                return new Result{ Success = true };
            }
            catch (Exception ex)
            {
                // Any exception, including one from the view model's constructor, becomes a failed
                // Result whose message embeds the exception text.
                return new Result{Success = false, ErrorMessage = string.Format("Exception loading profile into editor: {0}.", ex)};
            }
        }

        public IErrorReporter GetErrorReporter()
        {
            // Returns null before any successful Load.
            return _viewModel;
        }
    }
}
