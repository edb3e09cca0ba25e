using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.AutoBundling
{
    /// <summary>
    /// Service that bundles the items of a sale; the Np6Integrator extension hands it the sale
    /// parsed from a RunAutoBundling command and returns its answer as the command response.
    /// </summary>
    [ServiceContract]
    public interface IAutoBundling : IService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "ProcessAutoBundlingRequest?shouldInsertItens={shouldInsertItens}")]
        string ProcessAutoBundlingRequest(Sale sale, bool shouldInsertItens);
    }
}
