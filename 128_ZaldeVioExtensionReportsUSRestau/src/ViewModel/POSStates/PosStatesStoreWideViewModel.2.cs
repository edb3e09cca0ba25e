/*
 * Fills the store-wide POS states report view model. DateTimeFormats comes straight from the
 * context's common config. An XmlRootMapper over the context then supplies the config root for
 * ReportConfig and a separate POS list root for PosList.
 */
#region Using directives
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.POSStates;
#endregion
namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.POSStates
{
    public class PosStatesStoreWideViewModel: IViewModel
    {
        #region Public properties

        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PosList PosList { get; private set; }
        #endregion

        #region Public methods
        public void FillFrom(ComposeContext context)
        {
            // Needs only the context, so it is set before the mapper exists.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            var rootMapper = new XmlRootMapper(context);

            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());
            // Reads the dedicated POS list root, not the config root used just above.
            PosList = new PosList(rootMapper.PosListRoot());
            
        }
        #endregion
    }
}
