using System;
using System.Net;
using System.Runtime.InteropServices;
using BribeRix.Provisioning.Portable.Core;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// A connection to a network share (UNC path) with given credentials, closed on Dispose.
    /// </summary>
    public class NetworkConnection : IDisposable
    {
        private string _networkName;

        public Result LoadNetworkConnection(string networkName, NetworkCredential credentials)
        {
            var netResource = new NetResource
            {
                Scope = 2, // RESOURCE_GLOBALNET
                ResourceType = 1, // RESOURCETYPE_DISK
                DisplayType = 3, // RESOURCEDISPLAYTYPE_SHARE
                RemoteName = networkName
            };

            var userName = credentials == null ? null
                : string.IsNullOrEmpty(credentials.Domain) ? credentials.UserName : string.Format(@"{0}\{1}", credentials.Domain, credentials.UserName);
            var result = WNetAddConnection2(netResource, credentials == null ? null : credentials.Password, userName, 0);
            if (result != 0)
            {
                return new Result { Success = false, ErrorMessage = string.Format("Error connecting to {0}: {1}", networkName, result) };
            }

            _networkName = networkName;
            return new Result { Success = true, ErrorMessage = string.Empty };
        }

        public void Dispose()
        {
            if (_networkName != null)
            {
                WNetCancelConnection2(_networkName, 0, true);
                _networkName = null;
            }
        }

        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);

        [StructLayout(LayoutKind.Sequential)]
        private class NetResource
        {
            public int Scope;
            public int ResourceType;
            public int DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }
    }
}
