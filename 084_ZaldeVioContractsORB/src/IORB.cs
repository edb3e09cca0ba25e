namespace ZaldeVio.Contracts.ORB
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using Model;
    using Framework.ServiceContracts;

    /// <summary>
    /// Service contract used to push orders to the board and control its refresh.
    /// </summary>
    [ServiceContract]
    public interface IORB : IService
    {
        // Under Mono the web client takes a body parameter only from an explicit WebInvoke.
        [OperationContract, WebInvoke(UriTemplate = "SendOrder")]
        void SendOrder(Order order);

        /// <summary>
        /// Returns the refresh flag and clears it in the same call, so only one caller sees true.
        /// </summary>
        [OperationContract]
        bool GetAndDisableRefreshOrders();

        [OperationContract]
        void ClearOrders();
    }
}
