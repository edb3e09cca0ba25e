/*
 * Abstracts creating a typed WCF channel factory for a service address.
 */
namespace ZaldeVio.Driver.TableLocatorHME
{
    using System.ServiceModel.Channels;

    public interface IChannelFactory
    {
        IChannelFactory<T> CreateProxy<T>(string address);
    }
}
