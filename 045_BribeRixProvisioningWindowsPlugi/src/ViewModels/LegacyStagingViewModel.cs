/*
 * Exposes the profile's enable flag to the editor as a bindable property and writes changes
 * straight into the profile object passed to the constructor.
 */
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.LegacyStaging.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.LegacyStaging.ViewModels
{
    internal class LegacyStagingViewModel : PluginViewModelBase
    {
        private readonly Portable.Core.Xml.Shared _sharedData;
        private Xml.LegacyStaging _legacyStagingProfile;

        private Xml.LegacyStaging _legacyStaging
        {
            get { return _legacyStagingProfile; }
            set { _legacyStagingProfile = value; }
        }
        public bool EnableLegacyStaging
        {
            get { return _legacyStaging.IsLegactyStagingEnabled; }
            set
            {
                // The profile is updated before the notification, so bound views that re-read the
                // property see the new value.
                _legacyStaging.IsLegactyStagingEnabled = value;
                OnPropertyChanged(() => EnableLegacyStaging);
            }
        }

        public LegacyStagingViewModel(Xml.LegacyStaging legacyStaging, Portable.Core.Xml.Shared sharedData)
        {
            _sharedData = sharedData;
            // Keeps the caller's profile reference, so edits here change that same object.
            _legacyStaging = legacyStaging;
        }
    }
}
