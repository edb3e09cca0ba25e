/*
 * Holds one network entry for display: a display name, a name and an on-device flag, each a
 * get/set property over a private field with no validation or change notification.
 */
namespace BribeRix.Provisioning.Windows.Plugins.Networking.ViewModels
{
    public class NetworkAdaptorViewModel
    {
        private string _networkDisplayName;
        private string _networkName;
        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        private bool _isNetworkOnDevice;

        public string NetworkDisplayName
        {
            get { return _networkDisplayName; }
            set { _networkDisplayName = value; }
        }

        public string NetworkName
        {
            get { return _networkName; }
            set { _networkName = value; }
        }

        public bool IsNetworkOnDevice
        {
            get { return _isNetworkOnDevice; }
            set { _isNetworkOnDevice = value; }
        }
    }
}
