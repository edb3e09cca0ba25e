/*
 * Code-behind for the Users editor control, which the plugin hands to the host as its IEditor.
 * Load wraps the profile in a UsersViewModel, binds it as DataContext and asks it to fetch users.
 * GetErrorReporter then exposes that same view model, so it returns null until a Load call has got
 * as far as creating it. Grid selection changes are passed to a shared utility after the event has
 * finished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Plugins.User.ViewModels;
using log4net;

namespace BribeRix.Provisioning.Windows.Plugins.User.Controls
{
    /// <summary>
    /// Interaction logic for Users.xaml
    /// </summary>
    public partial class Users : UserControl, IEditor
    {
        private UsersViewModel _viewModel;

        public Users()
        {
            InitializeComponent();
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // BeginInvoke queues DisableGridSelection on the UI dispatcher, so it runs after this
            // handler has returned rather than inside the event.
            Dispatcher.BeginInvoke(new Action<object, SelectionChangedEventArgs>(DataGridUtility.DisableGridSelection), sender, e);
        }

        public Result Load(object profile, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                if (profile == null)
                {
                    return new Result { Success = false, ErrorMessage = "The currently-loaded plugin was given a null profile." };
                }

                // A profile that is not Xml.Users is passed on as null here rather than rejected.
                _viewModel = new UsersViewModel(profile as Xml.Users, sharedData);

                // DataContext is set before GetUsers, so the bindings already point at the view
                // model that GetUsers fills.
                DataContext = _viewModel; 
                _viewModel.GetUsers();

                return new Result { Success = true };
            }
            catch (Exception ex)
            {
                // Any exception, including one from the view model, becomes a failed Result that
                // carries the full exception text.
                return new Result { Success = false, ErrorMessage = string.Format("Exception loading profile into editor: {0}.", ex) };
            }
        }

        public IErrorReporter GetErrorReporter()
        {
            return _viewModel;
        }
    }
}
