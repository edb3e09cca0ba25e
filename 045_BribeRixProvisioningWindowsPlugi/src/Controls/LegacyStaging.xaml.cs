using System;
using System.Windows.Controls;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.LegacyStaging.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.LegacyStaging.Controls
{
    /// <summary>
    /// Editor of the legacy staging section: turns installing from the legacy CPY files on or off.
    /// </summary>
    public partial class LegacyStaging : UserControl, IEditor
    {
        private LegacyStagingViewModel _viewModel;

        public LegacyStaging()
        {
            InitializeComponent();
        }

        public Result Load(object profile, Portable.Core.Xml.Shared sharedData)
        {
            try
            {
                var legacyStaging = profile as Xml.LegacyStaging;
                if (legacyStaging == null)
                {
                    return new Result { Success = false, ErrorMessage = "The currently-loaded plugin was given a null profile." };
                }

                _viewModel = new LegacyStagingViewModel(legacyStaging, sharedData);
                DataContext = _viewModel;

                return new Result { Success = true, ErrorMessage = string.Empty };
            }
            catch (Exception e)
            {
                return new Result { Success = false, ErrorMessage = string.Format("Exception loading profile into editor: {0}.", e) };
            }
        }

        public IErrorReporter GetErrorReporter()
        {
            return _viewModel;
        }
    }
}
