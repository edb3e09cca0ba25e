/*
 * Declares the WCF service contract through which callers submit analytics hits. There is one
 * operation per hit kind: event, exception, item, screen view, timing and transaction.
 */
using System.ServiceModel;
using ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics
{
    [ServiceContract]
    public interface IECommerceGoogleAnalytics : IService
    {
        /// <summary>
        /// Every operation returns void and takes a single message object, so callers get no result
        /// back from a publish.
        /// </summary>
        [OperationContract]
        void PublishECommerceEventMessage(ECommerceEventMessage message);

        [OperationContract]
        void PublishECommerceExceptionMessage(ECommerceExceptionMessage message);

        [OperationContract]
        void PublishECommerceItemMessage(ECommerceItemMessage message);

        [OperationContract]
        void PublishECommerceScreenViewMessage(ECommerceScreenViewMessage message);

        [OperationContract]
        void PublishECommerceTimingMessage(ECommerceTimingMessage message);

        [OperationContract]
        void PublishECommerceTransactionMessage(ECommerceTransactionMessage message);
    }
}
