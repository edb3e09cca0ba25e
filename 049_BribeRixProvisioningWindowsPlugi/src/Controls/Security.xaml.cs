/*
 * Hosts the editor for a security profile: Load casts the dynamic profile to the XML security
 * type, wraps it with the shared data in a SecurityViewModel and makes that the data context, so
 * the view model's setters write straight into the profile object. GetErrorReporter hands back the
 * same view model, so it returns null until a Load has gotten past the null check.
 */
using System;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.Security.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.Security.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Security.Controls
{
    public partial class Security : UserControl, IEditor
    {
        private SecurityViewModel _viewModel;

        public Security()
        {
            InitializeComponent();
        }

        public Result Load(dynamic profile, Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                // A null profile returns a failure without replacing any view model from an
                // earlier Load.
                if (profile == null)
                {
                    var result = new Result();
                    result.Success = false;
                    result.ErrorMessage = "The currently-loaded plugin was given a null profile.";
                    return result;
                }

                // `as` gives null rather than throwing when the profile is some other type, so the
                // view model can end up wrapping null.
                _viewModel = new SecurityViewModel(profile as BribeRix.Provisioning.Windows.Plugins.Security.Xml.Security, sharedData);

                DataContext = _viewModel;

                var verifiedResult = new Result();
                verifiedResult.Success = true;
                return verifiedResult;
            }
            catch (Exception ex)
            {
                var result = new Result();
                result.Success = false;
                // The message embeds the whole exception text, stack trace included, because the
                // format calls ToString on it.
                result.ErrorMessage = String.Format("Exception loading profile into editor: {0}.", ex);
                return result;
            }
        }

        public Portable.Core.Interfaces.IErrorReporter GetErrorReporter()
        {
            return _viewModel;
        }
    }
}
