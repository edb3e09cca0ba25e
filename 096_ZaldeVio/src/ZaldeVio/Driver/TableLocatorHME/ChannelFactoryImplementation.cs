/*
 * Builds WCF channel factories for a contract type T that point at a given address, using a
 * message-secured WSHttpBinding whose size and reader limits are raised to their maximum. The
 * binding is set up first and the factory is created from it. Only then are the per-operation
 * serializer limits raised, because the operations exist only on the factory's endpoint contract.
 */
namespace ZaldeVio.Driver.TableLocatorHME
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Text;
    using System.Xml;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Exported through MEF, so importers of IChannelFactory such as HMEDriver receive this
    /// implementation.
    /// </summary>
    [Export(typeof(IChannelFactory))]
    public class ChannelFactoryImplementation : IChannelFactory
    {
        public IChannelFactory<T> CreateProxy<T>(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                throw new ArgumentNullException("Address can not be null or empty.");
            }

            // Type is a contract type.
            // The Channel URI is the URI of the service.
            EndpointAddress endpointAddress = new EndpointAddress(address);

            // Bind the parameters using a WSHttpBinding binding.
            WSHttpBinding myBinding = new WSHttpBinding(SecurityMode.Message, false);
            // Opening and closing time out after one minute, while sending and receiving time out
            // after ten minutes, which bounds how long one call can block.
            myBinding.CloseTimeout = myBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            myBinding.SendTimeout = myBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            myBinding.TransactionFlow = myBinding.AllowCookies = myBinding.BypassProxyOnLocal = false;
            // Raised to int.MaxValue so large replies are not rejected by the default size limits.
            myBinding.MaxReceivedMessageSize = myBinding.MaxBufferPoolSize = int.MaxValue;
            myBinding.MessageEncoding = WSMessageEncoding.Text;
            myBinding.TextEncoding = Encoding.UTF8;
            myBinding.UseDefaultWebProxy = true;
            myBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            myBinding.ReaderQuotas = new XmlDictionaryReaderQuotas();
            // A new quota object with every limit set to int.MaxValue lifts the XML reader caps on
            // arrays, strings, bytes per read, depth and name table size.
            myBinding.ReaderQuotas.MaxArrayLength = myBinding.ReaderQuotas.MaxBytesPerRead = myBinding.ReaderQuotas.MaxStringContentLength = myBinding.ReaderQuotas.MaxNameTableCharCount = myBinding.ReaderQuotas.MaxDepth = int.MaxValue;

            ChannelFactory<T> factory;
            factory = new ChannelFactory<T>(myBinding, endpointAddress);

            // Every operation of T's contract ends up with a serializer behavior whose
            // object-graph limit is int.MaxValue; an existing behavior is changed in place,
            // otherwise a new one is added.
            foreach (OperationDescription op in factory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
                else
                {
                    dataContractBehavior = new DataContractSerializerOperationBehavior(op);
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                    op.Behaviors.Add(dataContractBehavior);
                }
            }

            // Returned unopened; the caller creates channels from it and must close it.
            return factory;
        }
    }
}
