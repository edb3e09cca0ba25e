/*
 * Hosts the editor for this plugin. Load checks that a profile was given, builds a fresh view
 * model and makes it the data context. Load reports success or failure through a Result instead of
 * throwing. GetErrorReporter then returns that same view model.
 */
using System;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Controls
{
    /// <summary>
    /// Interaction logic for EmbeddedLockdown.xaml
    /// </summary>
    public partial class EmbeddedLockdown : UserControl, IEditor
    {
         /// <summary>
         /// Assigned only once Load gets a non-null profile. Before the first such Load it is null,
         /// and GetErrorReporter returns that null.
         /// </summary>
         private EmbeddedLockdownViewModel _viewModel;
        public EmbeddedLockdown()
        {
            InitializeComponent();
        }

        public Result Load(object profile, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            Result result;

            try
            {
                // A null profile gives a failed Result with a message, not an exception. The
                // earlier view model and DataContext stay in place.
                if (profile == null)
                {
                    result = new Result();
                    result.Success = false;
                    result.ErrorMessage = "The currently-loaded plugin was given a null profile.";

                    return result;
                }

                _viewModel = new EmbeddedLockdownViewModel();

                // Setting DataContext makes the new view model the binding source for this control
                // and its children. Each successful Load swaps in a fresh instance.
                DataContext = _viewModel;

                result = new Result();
                result.Success = true;

                return result;
            }
            catch (Exception exception)
            {
                // Any exception here becomes a failed Result. String.Format puts the exception's
                // full ToString text, stack trace included, into the message.
                result = new Result();
                result.Success = false;
                result.ErrorMessage = String.Format("Exception loading profile into editor: {0}.", exception);

                return result;
            }            
        }

        public IErrorReporter GetErrorReporter()
        {
            return _viewModel;
        }
    }
}
