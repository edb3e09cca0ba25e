namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System.ServiceModel;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// Defines the interface for the ProductionPrioritization service.
    /// </summary>
    [ServiceContract]
    public interface IProductionPrioritization: IService
    {
        #region Methods

        /// <summary>
        /// This is the main method of the prioritization service. It will take the input with production information and return the prioritized queue.
        /// </summary>
        /// <param name="request">The input informations to be prioritized</param>
        /// <returns>The prioritized orders</returns>
        [OperationContract]
        PrioritizeOrdersResponse PrioritizeOrders(PrioritizeOrdersRequest request);

        #endregion
    }
}
