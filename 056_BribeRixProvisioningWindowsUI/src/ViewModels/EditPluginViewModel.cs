/*
 * Wraps an IPlugin for display and editing. Name, version, description and icon are read from the
 * plugin on every get. Order, IsCritical and AddToProfile are stored here and raise a change
 * notification on every set.
 */
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using log4net;
using System.Linq.Expressions;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public class EditPluginViewModel : ViewModelBase
    {

        #region Properties

        private IPlugin _iPlugin;
        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
                OnPropertyChanged(() => Order);
            }
        }

        public string PluginName
        {
            get
            {
                return _iPlugin.GetDisplayName();
            }
        }

        public string Version
        {
            get
            {
                return _iPlugin.GetVersion();
            }
        }

        public string Description
        {
            get
            {
                return _iPlugin.GetDescription();
            }
        }

        public string PluginIcon
        {
            get
            {
                return _iPlugin.GetIcon();
            }
        }

        /// <summary>
        /// The setter raises no notification, so labels already bound to name, version, description
        /// or icon do not refresh when the plugin is replaced.
        /// </summary>
        public IPlugin IPlugin
        {
            get
            {
                return _iPlugin;
            }
            set 
            {
                _iPlugin = value;
            }
        }


        /// <summary>
        /// Backing fields for the three editable properties. These values live only in this object
        /// and are never written to the plugin.
        /// </summary>
        private int _order;
        private bool _isCritical;
        private bool _addToProfile;
        public bool IsCritical
        {
            get { return _isCritical; }
            set
            {
                _isCritical = value;
                OnPropertyChanged(() => IsCritical);
            }
        }
        public bool AddToProfile
        {
            get { return _addToProfile; }
            set
            {
                _addToProfile = value;
                OnPropertyChanged(() => AddToProfile);
            }
        }
        #endregion

    }
}
