/*
 * Exposes a WindowsUpdate profile to WPF bindings. Each setting property reads and writes straight
 * through to the wrapped profile, so edits change that object in place, and OnPropertyChanged from
 * PluginViewModelBase notifies the bindings. Validation runs through IDataErrorInfo: when WPF
 * queries the indexer for HttpProxyServer, the result is recorded in HttpProxyServerError.
 * CheckForErrors then copies that flag into the base class's HasUiErrors. The control hands this
 * object out as its error reporter.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.ViewModels
{
    public class WindowsUpdateViewModel : PluginViewModelBase, IDataErrorInfo
    {
        #region Fields
        Xml.WindowsUpdate _windowsUpdate = null;

        #region UI error Checking.
        /// <summary>
        /// Set only by the indexer's HttpProxyServer check and read by CheckForErrors.
        /// </summary>
        private bool _httpProxyServerError = false;
        #endregion

        #endregion
        #region Computed Properties

        public bool EnableAutoupdate
        {
            get { return _windowsUpdate.EnableAutoUpdate; }
            set 
            {
                _windowsUpdate.EnableAutoUpdate = value;
                OnPropertyChanged(() => EnableAutoupdate);
            }
        }

        public String HttpProxyServer
        {
            get { return _windowsUpdate.WindowsHttpProxy; }
            set
            {
                _windowsUpdate.WindowsHttpProxy = value;
                OnPropertyChanged(() => HttpProxyServer);
            }
        }

        public bool HttpProxyServerError
        {
            get { return _httpProxyServerError; }
            set
            {
                _httpProxyServerError = value;
                OnPropertyChanged(() => HttpProxyServerError);
            }
        }     

        /// <summary>
        /// Turning this on forces the three specific flags on as well. Turning it off leaves them
        /// as they were. All four notifications are raised because the three setters below raise
        /// none, so their bound controls refresh only through this setter.
        /// </summary>
        public Boolean InstallAllUpdates
        {
            get { return _windowsUpdate.InstallAllUpdates; }
            set
            {
                _windowsUpdate.InstallAllUpdates = value;
                if(_windowsUpdate.InstallAllUpdates)
                {
                    _windowsUpdate.InstallRecommendedUpdates = true;
                    _windowsUpdate.InstallSoftwareUpdates = true;
                    _windowsUpdate.InstallDriverUpdates = true;
                }
                OnPropertyChanged(() => InstallAllUpdates);
                OnPropertyChanged(() => InstallRecommendedUpdates);
                OnPropertyChanged(() => InstallSoftwareUpdates);
                OnPropertyChanged(() => InstallDriverUpdates);
            }
        }
        /// <summary>
        /// These setters write to the profile without raising change notifications.
        /// </summary>
        public Boolean InstallRecommendedUpdates
        {
            get { return _windowsUpdate.InstallRecommendedUpdates; }
            set { _windowsUpdate.InstallRecommendedUpdates = value; }
        }
        public Boolean InstallSoftwareUpdates
        {
            get { return _windowsUpdate.InstallSoftwareUpdates; }
            set { _windowsUpdate.InstallSoftwareUpdates = value; }
        }
        public Boolean InstallDriverUpdates
        {
            get { return _windowsUpdate.InstallDriverUpdates; }
            set { _windowsUpdate.InstallDriverUpdates = value; }
        }
        #endregion

        #region Constructor

        public WindowsUpdateViewModel(Xml.WindowsUpdate windowsUpdate, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            _windowsUpdate = windowsUpdate;
        }
        #endregion

        #region IDataErrorHandling
        /// <summary>
        /// HasUiErrors reflects only the proxy check, since that is the only field validated.
        /// </summary>
        private void CheckForErrors()
        {

            if (HttpProxyServerError)
                HasUiErrors = true;
            else
                HasUiErrors = false;
        }
        /// <summary>
        /// Always empty, so no object-level error is reported and validation is per property only.
        /// </summary>
        public string Error { get { return String.Empty; } }
        /// <summary>
        /// WPF calls this with a bound property name and shows any non-empty return as that field's
        /// error. Names other than HttpProxyServer get an empty string but still refresh
        /// HasUiErrors.
        /// </summary>
        public string this[string dataFieldName]
        {
            get
            {
                string error = String.Empty;

                switch (dataFieldName)
                {
                    case "HttpProxyServer":
                        // A space makes the value invalid: "proxy:8080" passes, but "proxy :8080"
                        // sets the error flag and returns the message.
                        if (HttpProxyServer.Contains(" "))
                        {
                            HttpProxyServerError = true;
                            error = "Please enter a valid Server address.";
                        }
                        else
                            HttpProxyServerError = false;
                        break;
                }

                CheckForErrors();
                return error;
            }
        }
        #endregion 
    }
}
