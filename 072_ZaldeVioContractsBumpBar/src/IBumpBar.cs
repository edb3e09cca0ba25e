using System.ServiceModel;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.BumpBar
{
    /// <summary>
    /// Service contract of the bump bar plug-in. The plug-in exports itself under it and only
    /// publishes BumpBarStatusChangedMessage when the driver reports a key; no operation of it
    /// is called by any client.
    /// </summary>
    [ServiceContract]
    public interface IBumpBar : IService
    {
    }
}
