/*
 * Service contract for a table locator. Only GetOrdersInfo carries [OperationContract] and
 * [WebGet], so it alone is callable over HTTP GET. The two tracking methods are plain interface
 * members outside the WCF contract.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.DriverContracts;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.TableLocator
{
    /// <summary>
    /// Table Locator Service Contract
    /// </summary>
    [ServiceContract]
    public interface ITableLocator : IService
    {
        void StartTrackingTagId(string tagId, string orderNumber);
        void StopTrackingTagId(string tagId);

        [OperationContract]
        [WebGet]
        List<OrderInfo> GetOrdersInfo(string startDate,string endDate = null,string customerReadinessStatus = null,int posIdOrderTaker = 0,int posIdTender = 0,string startBusinessDay=null,string endBusinessDay=null);
    }
}
