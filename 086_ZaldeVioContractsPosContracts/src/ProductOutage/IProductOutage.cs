namespace ZaldeVio.Contracts.PosContracts.ProductOutage
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// A interface that represents the contract exposed the ProductOutage Service
    /// </summary>
    [ServiceContract]
    public interface IProductOutage : IService
    {
        /// <summary>
        /// Gets the codes of the products in outage.
        /// </summary>
        /// <returns>The codes of the products in outage.</returns>
        [WebGet]
        [OperationContract]
        IEnumerable<int> GetOutageProducts();
    }
}
