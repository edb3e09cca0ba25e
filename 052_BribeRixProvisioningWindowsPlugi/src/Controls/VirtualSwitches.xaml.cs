/*
 * Hosts the virtual switches editor. Load casts the profile to the XML switches model, wraps it
 * and the shared data in a view model, and binds that as the DataContext. It reports failure
 * through a Result instead of throwing. GetErrorReporter hands back that same view model, so it
 * only has a value after a successful Load. Selection changes in the data grid are passed to a
 * shared utility through a deferred dispatcher call.
 */
using System;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.ViewModels;
using BribeRix.Provisioning.Windows.Shared.Util;
using log4net;
using VirtualSwitchXml = BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Xml.VirtualSwitches;
using System.Reflection;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Controls
{
    /// <summary>
    /// Interaction logic for virtual switches
    /// </summary>
    public partial class VirtualSwitches : IEditor
    {
        /// <summary>
        /// The logger is named after the declaring type, which is found through reflection.
        /// </summary>
        private readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only a successful Load sets this, and it also serves as the error reporter.
        /// </summary>
        private VirtualSwitchesViewModel _viewModel;

        public VirtualSwitches()
        {
            InitializeComponent();
        }

        public Result Load(object profile, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                // The as cast gives null for a null profile or for any other type, so the method
                // returns the failure result below instead of throwing.
                var xmlProfile = profile as VirtualSwitchXml;

                if (xmlProfile != null)
                {
                    this._viewModel = new VirtualSwitchesViewModel(xmlProfile, sharedData);
                    this.DataContext = this._viewModel;

                    return new Result { Success = true, ErrorMessage = string.Empty };
                }

                return new Result
                {
                    Success = false,
                    ErrorMessage = string.Format("The virtual switches editor was loaded with something other than a VirtualSwitch model class.")
                };
            }
            catch (Exception ex)
            {
                // Any exception from building the view model is logged in full, while the caller
                // gets only a generic message.
                this._log.ErrorFormat("Exception loading virtual switches editor: {0}", ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = "The virtual switches editor could not be loaded. Please see logs for details."
                };
            }
        }

        public IErrorReporter GetErrorReporter()
        {
            // Returns null if Load has not yet succeeded.
            return this._viewModel;
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is a weird way selection is disabled, but apparently necessary
            try
            {
                // BeginInvoke queues the utility on the dispatcher, so it runs after the grid
                // finishes the current selection change rather than inside it.
                Dispatcher.BeginInvoke(new Action<object, SelectionChangedEventArgs>(DataGridUtility.DisableGridSelection), sender, e);
            }
            catch (Exception ex)
            {
                this._log.ErrorFormat("Exception suppressing data grid selection from virtual switches tab: {0}", ex);
            }
        }
    }
}
