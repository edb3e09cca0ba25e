namespace ZaldeVio.Contracts.Reports
{
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// The base class for the Reports service.
    /// </summary>
    public abstract class ReportsBase : ServiceBase, IReports
    {
        /// <inheritdoc />
        public abstract Response ProcessReport(string className, string extensionName, string config, string[] data);
    }
}
