/*
 * Provides a base for services that publish analytics hits. It joins ServiceBase with the
 * IECommerceGoogleAnalytics contract but leaves all six publish operations abstract, so each
 * concrete service decides how each message type is sent.
 */
using ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics
{
    public abstract class AbstractECommerceGoogleAnalytics
        : ServiceBase, IECommerceGoogleAnalytics
    {
        /// <summary>
        /// Each method receives one message subtype, which already fixes its hit type and default
        /// topic.
        /// </summary>
        public abstract void PublishECommerceEventMessage(ECommerceEventMessage message);
        public abstract void PublishECommerceExceptionMessage(ECommerceExceptionMessage message);
        public abstract void PublishECommerceItemMessage(ECommerceItemMessage message);
        public abstract void PublishECommerceScreenViewMessage(ECommerceScreenViewMessage message);
        public abstract void PublishECommerceTimingMessage(ECommerceTimingMessage message);
        public abstract void PublishECommerceTransactionMessage(ECommerceTransactionMessage message);
    }
}
