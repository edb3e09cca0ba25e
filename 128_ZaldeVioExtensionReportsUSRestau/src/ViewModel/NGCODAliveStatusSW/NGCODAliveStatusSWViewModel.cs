/*
 * Builds the view model for a store-wide report on point of sale status. FillFrom creates a mapper
 * over the compose context, reads the POS status root and the config root through it, and sets
 * each property from those two roots.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.POSStatus;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.POSStates;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.NGCODAliveStatusSW
{
    /// <inheritdoc />
    public class NgCodAliveStatusSWViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public PosStatus PosStatus { get; private set; }

        public Parameters ReportEventParams { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);
            IPosStatusRootMap posStatusRoot = mapperFactory.POSStatusRoot();

            // The parameters must be built before ReportConfig, because ReportConfig takes them as
            // its second argument.
            ReportEventParams = new Parameters(posStatusRoot);
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot(),ReportEventParams);
            PrintDate = new PrintDate(posStatusRoot);
            // The date and time formats come from the common configuration on the context, not
            // from the XML roots.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            // The status list is built from the POSState node of a fresh POSStatusRoot() call, not
            // from the posStatusRoot local above.
            PosStatus = new PosStatus(mapperFactory.POSStatusRoot().POSState());
        }
    }
}
