/*
 * Builds the view model for an operator login report. FillFrom maps the operator login root from
 * the compose context, and that root supplies the print date, the request date and the source of
 * the login sessions, while configuration comes from the config root.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ReportOperatorLogin;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.ReportOperatorLogin;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.ReportOperatorLogin
{
    /// <inheritdoc />
    public class ReportOperatorLoginViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public PrintDate PrintDate { get; private set; }
        /// <summary>
        /// Unlike the other properties, this one has a public setter, so code outside FillFrom can
        /// replace the request date after it has been filled.
        /// </summary>
        public RequestDate RequestDate { get; set; }

        /// <summary>
        /// Typed as the interface, though FillFrom fills it with a ReportOperatorLoginSession.
        /// </summary>
        public IReportOperatorLoginSession ReportOperatorLoginSession { get; private set; }
        

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);
            IReportOperatorLoginRootMap posHealthRoot = mapperFactory.ReportOperatorLoginRoot();
            
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot());
            PrintDate = new PrintDate(posHealthRoot);
            RequestDate = new RequestDate(posHealthRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            // The sessions are read from the node returned by ReportOperatorLoginSource(), not
            // from the root itself.
            ReportOperatorLoginSession = new ReportOperatorLoginSession(posHealthRoot.ReportOperatorLoginSource());
        }
    }
}
