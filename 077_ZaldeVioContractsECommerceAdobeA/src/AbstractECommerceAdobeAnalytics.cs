/*
 * Declares an abstract base that joins the shared service base with the analytics contract,
 * leaving its three publish operations for a concrete service to implement.
 */
using System.ServiceModel;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.ECommerceAdobeAnalytics
{
    public abstract class AbstractECommerceAdobeAnalytics : ServiceBase, IECommerceAdobeAnalytics
    {
        public abstract void PublishECommerceEventMessage(ECommerceEventMessage message);
        public abstract void PublishECommerceExceptionMessage(ECommerceExceptionMessage message);
        public abstract void PublishECommerceScreenViewMessage(ECommerceScreenViewMessage message);
    }
}
