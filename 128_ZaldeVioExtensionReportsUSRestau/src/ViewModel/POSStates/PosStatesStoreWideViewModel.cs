/*
 * Builds the view model for a store-wide report on POS states. FillFrom maps the POS states root
 * from the compose context and uses that single root for both the print date and the parameters,
 * while configuration is read from the config root.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.POSStates;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.POSStates;
using ZaldeVio.Framework.Configuration;
using PostStatesParameters = ZaldeVio.Contracts.Reports.USReports.Operations.Model.POSStates.Parameters;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.POSStates
{
    /// <inheritdoc />
    public class PosStatesStoreWideViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        /// <summary>
        /// Holds the parameters read from the same POS states root that gives the print date.
        /// </summary>
        public PostStatesParameters PosStatesParameters { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);
            IPosStatusesRootMap posStatusRoot = mapperFactory.POSStatesRoot();

            // The configuration takes only the config root here, with no POS node.
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot());
            PrintDate = new PrintDate(posStatusRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            PosStatesParameters = new PostStatesParameters(posStatusRoot);
        }
    }
}
