/*
 * Builds the view model for a store-wide report on POS opening and closing. FillFrom maps the POS
 * states root and the config root from the compose context, and these fill the three properties.
 * Until FillFrom runs, the properties keep their default values.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.POSStates;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.POSStates;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.OpenClose
{
    /// <inheritdoc />
    public class OpenCloseStoreWideViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);
            IPosStatusesRootMap posStatusRoot = mapperFactory.POSStatesRoot();

            // Here the configuration receives only the config root; no POS or store node is
            // passed, unlike in the cash and order reports.
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot());
            PrintDate = new PrintDate(posStatusRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

        }
    }
}
