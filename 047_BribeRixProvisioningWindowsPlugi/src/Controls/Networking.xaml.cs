/*
 * Hosts the editor for the networking profile. Load wraps the given profile and shared data in a
 * NetworkingViewModel and makes it the DataContext, which the bound view then edits.
 * GetErrorReporter hands that same view model back as the error reporter. Load must run before the
 * combobox handler or GetErrorReporter, because both read the view model field that Load sets.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Controls;
using log4net;
using BribeRix.Provisioning.Windows.Plugins.Networking.Util;
using BribeRix.Provisioning.Windows.Plugins.Networking.ViewModels;
using DataGridUtility = BribeRix.Provisioning.Windows.Shared.Util.DataGridUtility;
using Result = BribeRix.Provisioning.Portable.Core.Result;

namespace BribeRix.Provisioning.Windows.Plugins.Networking.Controls
{
    public partial class Networking : Portable.Core.Interfaces.IEditor
    {
        /// <summary>
        /// Null until Load succeeds, so GetErrorReporter returns null before then.
        /// </summary>
        private NetworkingViewModel _viewModel;
        private ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Networking()
        {
            InitializeComponent();           
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Queued through the dispatcher rather than called inline, so the grid selection
                // is cleared after the current selection change has finished; failures are only
                // logged.
                this.Dispatcher.BeginInvoke(new Action<object, SelectionChangedEventArgs>(DataGridUtility.DisableGridSelection), sender, e);        
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception suppressing data grid selection from Networking tab: {0}", ex);
            }
        }

        private void ChangeCombobox(object sender, EventArgs e)
        {
            // Re-reads the adaptors present on the machine, then lets the view model match its
            // selections against that fresh list, so the list must be assigned before
            // SetSelectedNetworkAdaptors runs.
            ObservableCollection<NetworkAdaptorViewModel> networkAdaptorCardList = NetworkAdaptorUtility.GetCurrentNetworkAdaptorList();
            _viewModel.NetworkAdaptorCardList = networkAdaptorCardList;
            _viewModel.SetSelectedNetworkAdaptors();
        }

        public Result Load(object profile, Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                // A null profile is reported as a failed Result rather than thrown; an exception
                // while building the view model is likewise returned in the error message.
                if (profile == null)
                {
                    return new Result(){ Success = false, ErrorMessage = "The currently-loaded plugin was given a null profile."};
                }

                _viewModel = new NetworkingViewModel(profile as Xml.Networking, sharedData);
                
                DataContext = _viewModel;

                return new Result(){ Success = true};
            }
            catch (Exception e)
            {
                return new Result(){Success = false, ErrorMessage = string.Format("Exception loading profile into editor: {0}.", e)};
            }
        }

        public Portable.Core.Interfaces.IErrorReporter GetErrorReporter()
        {
            return _viewModel;
        }
    }
}
