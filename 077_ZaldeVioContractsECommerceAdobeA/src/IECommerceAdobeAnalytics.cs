/*
 * Defines the WCF service contract for publishing analytics messages; each operation takes one
 * message type, event, exception or screen view, and returns nothing to the caller.
 */
using System.ServiceModel;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.ECommerceAdobeAnalytics
{
    [ServiceContract]
    public interface IECommerceAdobeAnalytics : IService
    {
        [OperationContract]
        void PublishECommerceEventMessage(ECommerceEventMessage message);

        [OperationContract]
        void PublishECommerceExceptionMessage(ECommerceExceptionMessage message);

        [OperationContract]
        void PublishECommerceScreenViewMessage(ECommerceScreenViewMessage message);
    }
}
