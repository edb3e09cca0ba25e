using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Notification;


namespace ZaldeVio.Contracts.TalvoNo
{
    /// <summary>
    /// Contract for table locator routing
    /// </summary>
    [ServiceContract]
    public interface ITableLocatorRouting : IService
    {
        /// <summary>
        /// Befores the route.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "BeforeRoute")]  // the request as the body, for Mono's WCF client
        BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request);

        /// <summary>
        /// Processes the notification.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        NotificationResponse ProcessNotification();
    }
}
