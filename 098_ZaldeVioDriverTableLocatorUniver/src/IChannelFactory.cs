/*
 * Contract for building a typed channel factory from a service address.
 */
using System.ServiceModel.Channels;

namespace ZaldeVio.Driver.TableLocatorUniversal
{
    public interface IChannelFactory
    {
        IChannelFactory<T> CreateProxy<T>(string address) where T : class;
    }
}
