/*
 * Exposes the security profile's flags as bindable properties: each getter reads and each setter
 * writes the wrapped Xml.Security object directly, then raises a change notification through the
 * base class. The shared data is stored but never read here. Turning remote management off also
 * clears the non-local-subnet flag.
 */
using System.Linq.Expressions;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.Security.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.Security.ViewModels
{
    public class SecurityViewModel : PluginViewModelBase
    {
        private readonly Portable.Core.Xml.Shared _sharedData;
        /// <summary>
        /// Null when the editor was given a profile of another type, in which case every getter and
        /// setter here throws.
        /// </summary>
        private Xml.Security _security { get; set; }

        public SecurityViewModel(Xml.Security security, Portable.Core.Xml.Shared sharedData)
        {
            _sharedData = sharedData;
            _security = security;
        }

        public bool EnableFirewall
        {
            get { return _security.IsFirewallEnabled; }
            set
            {
                _security.IsFirewallEnabled = value;
                OnPropertyChanged(() => EnableFirewall);
            }
        }

        public bool EnableRemoteDesktop
        {
            get { return _security.IsRemoteDesktopEnabled; }
            set
            {
                _security.IsRemoteDesktopEnabled = value;
                OnPropertyChanged(() => EnableRemoteDesktop);
            }
        }

        public bool EnableRemoteManagement
        {
            get { return _security.IsRemoteManagementEnabled; }
            set
            {
                _security.IsRemoteManagementEnabled = value;
                // Setting true leaves the subnet flag as it was; only false forces it off.
                if (!value) { _security.EnableRemoteManagementFromNonLocalSubnet = false; }
                OnPropertyChanged(() => EnableRemoteManagement);
                // Raised on every set, because the subnet flag may have just been cleared
                // underneath the UI.
                OnPropertyChanged(() => EnableRemoteManagementFromNonLocalSubnet);
            }
        }

        public bool EnableRemoteManagementFromNonLocalSubnet
        {
            get { return _security.EnableRemoteManagementFromNonLocalSubnet; }
            // No check against EnableRemoteManagement here, so this flag can still be set true
            // while remote management is off.
            set
            {
                _security.EnableRemoteManagementFromNonLocalSubnet = value;
                OnPropertyChanged(() => EnableRemoteManagementFromNonLocalSubnet);
            }
        }

        public bool EnableLua
        {
            get { return _security.EnableLua; }
            set
            {
                _security.EnableLua = value;
                OnPropertyChanged(() => EnableLua);
            }
        }
    }
}
