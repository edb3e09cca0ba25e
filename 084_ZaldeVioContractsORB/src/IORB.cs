namespace ZaldeVio.Contracts.ORB
{
    using System.ServiceModel;

    using Model;
    using Framework.ServiceContracts;

    /// <summary>
    /// Service contract used to push orders to the board and control its refresh.
    /// </summary>
    [ServiceContract]
    public interface IORB : IService
    {
        [OperationContract]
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
