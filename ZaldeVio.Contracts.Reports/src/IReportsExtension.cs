namespace ZaldeVio.Contracts.Reports
{
    /// <summary>
    /// A report exported by a reports extension; the Reports service keys it by its type's namespace and name
    /// (ZaldeVio.Extension.Reports.&lt;Scope&gt;.&lt;Report&gt;).
    /// </summary>
    public interface IReportsExtension
    {
        /// <summary>
        /// Formats the report from the request's config and data XMLs.
        /// </summary>
        string FormatReport(string config, string[] data);
    }
}
