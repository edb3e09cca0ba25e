/*
 * WCF service contract that lists data types and generates a string for one of them; it also
 * inherits Ping and metadata operations from IService.
 */
namespace ZaldeVio.Framework.InternalServices.DataProvider
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using ZaldeVio.Framework.ServiceContracts;

    [ServiceContract]
    public interface IDataProvider : IService
    {
        [OperationContract]
        string[] GetDataTypes();

        [OperationContract]
        string Generate(string dataType, IDictionary<string, object> parameters);
    }
}
