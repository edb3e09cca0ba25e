using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

namespace ZaldeVio.Driver.TableLocatorUniversal
{
    /// <summary>
    /// Exported through MEF so the driver's [Import] of IChannelFactory can be swapped for another
    /// factory without touching the driver.
    /// </summary>
    [Export(typeof (IChannelFactory))]
    public class ChannelFactoryImplementation : IChannelFactory
    {
        public IChannelFactory<T> CreateProxy<T>(string address) where T : class
        {
            // Checks up front so an empty endpoint fails here and not later inside Uri parsing.
            if (String.IsNullOrEmpty(address))
            {
                throw new ArgumentNullException("Address can not be null or empty.");
            }

            // WebChannelFactory applies the REST/JSON web behaviour, so the WebGet template on
            // IUniversalService is honoured. The WebHttpBinding is named, as .NET takes it for a bare address
            // (Mono's WebChannelFactory would look it up in a client configuration, which has none).
            return new WebChannelFactory<T>(new WebHttpBinding(), new Uri(address));
        }
    }
}
