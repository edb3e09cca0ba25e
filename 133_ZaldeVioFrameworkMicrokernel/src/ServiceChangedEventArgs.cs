using System;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Arguments of <see cref="IServiceManager.ServiceChanged"/>: the service whose endpoints were
    /// added or removed.
    /// </summary>
    [Serializable]
    public class ServiceChangedEventArgs : EventArgs
    {
        public ServiceChangedEventArgs(string serviceName)
        {
            ServiceName = serviceName;
        }

        public string ServiceName { get; private set; }
    }
}
