/*
 * WPF editor control for an Applications profile. Load builds an ApplicationsViewModel from the
 * profile and the shared data and makes it the DataContext, and that same view model is handed out
 * as the error reporter. Checking a checkbox in a row forwards that row's ApplicationViewModel to
 * the view model's AppSelectedCommand, which keeps the selection in step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.Applications.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.Applications.Xml;
using log4net;
using System.Reflection;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Applications.Controls
{
    /// <summary>
    /// Interaction logic for Applications.xaml
    /// </summary>
    public partial class Applications : UserControl, IEditor
    {
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This stays null until Load succeeds, so GetErrorReporter returns null before then.
        /// </summary>
        private ApplicationsViewModel _viewModel;

        public Applications()
        {
            InitializeComponent();
        }

        public Result Load(object profile, Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                // A null profile gives a failed Result instead of an exception. A profile of
                // another type becomes null through the as cast and is passed to the view model as
                // null.
                if (null == profile)
                {
                    return new Result
                    {
                        Success = false,
                        ErrorMessage = "The currently-loaded plugin was given a null profile."
                    };
                }

                _viewModel = new ApplicationsViewModel(profile as Xml.Applications, sharedData);

                DataContext = _viewModel;

                return new Result
                {
                    Success = true
                };
            }
            catch (Exception ex)
            {
                // Any exception from building the view model becomes a failed Result that carries
                // the full exception text, so Load itself does not throw.
                return new Result
                {
                    Success = false,
                    ErrorMessage = string.Format("Exception loading profile into editor: {0}.", ex)
                };
            }
        }

        public IErrorReporter GetErrorReporter()
        {
            return _viewModel;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // If any link in the chain from view model to checkbox to row view model is
                // missing, the gap is logged and the selection is not forwarded, so the chosen
                // applications can fall out of step.
                var vm = DataContext as ApplicationsViewModel;

                if (vm != null)
                {
                    var checkBox = sender as CheckBox;

                    if (checkBox != null)
                    {
                        var appModel = checkBox.DataContext as ApplicationViewModel;

                        if (appModel != null)
                        {
                            vm.AppSelectedCommand.Execute(appModel);
                        }
                        else
                        {
                            _log.ErrorFormat("Unable to find checkbox's application viewmodel to synchronize selected applications. Some applications may not be provisioned correctly!");
                        }
                    }
                    else
                    {
                        _log.ErrorFormat("Unable to find checkbox to synchronize selected applications. Some applications may not be provisioned correctly!");
                    }
                }
                else
                {
                    _log.ErrorFormat("Unable to find applications tab view model to synchronize selected applications. Some applications may not be provisioned correctly!");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure here does not escape the WPF
                // event handler.
                _log.ErrorFormat("Exception synchronizing selected applications. Some applications may not be provisioned correctly! Exception: {0}", ex);
            }
        }
    }
}
