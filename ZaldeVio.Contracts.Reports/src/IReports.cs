namespace ZaldeVio.Contracts.Reports
{
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// The contract exposed by the Reports service: formats a report through the reports extension it names.
    /// </summary>
    [ServiceContract]
    public interface IReports : IService
    {
        /// <summary>
        /// Processes the report <paramref name="className"/> of the extension <paramref name="extensionName"/>.
        /// </summary>
        // Written out because Mono's formatter reads only the method's own attribute and takes one body parameter
        // at most: the names and the config go in the query, the data in the body.
        [OperationContract, WebInvoke(UriTemplate = "ProcessReport?className={className}&extensionName={extensionName}&config={config}")]
        Response ProcessReport(string className, string extensionName, string config, string[] data);
    }
}
