/*
 * Base WCF contract with Ping and metadata operations; WebGet makes both reachable by HTTP GET on
 * web endpoints, and derived contracts inherit them.
 */
namespace ZaldeVio.Framework.ServiceContracts
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface IService
    {
        [OperationContract]
        [WebGet]
        bool Ping();

        [OperationContract]
        [WebGet]
        ZaldeVioServiceMetadata GetZaldeVioServiceMetadata();
    }
}
