/*
 * Fills the store-wide open/close report view model from a compose context. The config root mapped
 * from the context yields ReportConfig and the custom data behind OpeningCloseStatus. PointsOfSale
 * is then built from that same custom data together with the status object. DateTimeFormats comes
 * from the context's common config.
 */
#region Using directives
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose;
#endregion
namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.OpenClose
{
    public class OpenCloseStoreWideViewModel: IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; protected set; }

        public ReportConfig ReportConfig { get; protected set; }

        public OpeningCloseStatus OpeningCloseStatus { get; private set; }

        public PointsOfSale PointsOfSale { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            var rootMapper = new XmlRootMapper(context);

            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());

            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value,
                context.CommomConfig.TimeFormat.Value);

            // Kept in a local so the two custom-data models below share one config root map.
            var configRootMap = rootMapper.ConfigRoot();
    
            OpeningCloseStatus = new OpeningCloseStatus(configRootMap.CustomData());

            // Depends on OpeningCloseStatus already being assigned. Swapping these two lines would
            // pass null on the first fill, or the previous status on a later one.
            PointsOfSale = new PointsOfSale(configRootMap.CustomData(), OpeningCloseStatus);
        }
    }
}
