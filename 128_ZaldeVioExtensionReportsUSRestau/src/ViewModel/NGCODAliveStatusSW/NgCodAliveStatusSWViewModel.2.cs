/*
 * Fills the alive-status report view model from a compose context. An XmlRootMapper over the
 * context supplies the config root, from which both ReportConfig and NGAlivePos are built.
 * DateTimeFormats comes from the date and time format values in the context's common config.
 */
#region Using directives
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Config;
#endregion
namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.NGCODAliveStatusSW
{
    public class NgCodAliveStatusSWViewModel: IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; protected set; }

        public ReportConfig ReportConfig { get; protected set; }
        
        public NGAlivePos NGAlivePos { get; protected set; }


        public void FillFrom(ComposeContext context)
        {
            var rootMapper = new XmlRootMapper(context);

            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());

            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value,context.CommomConfig.TimeFormat.Value);

            // Calls ConfigRoot() a second time instead of keeping the map used for ReportConfig.
            NGAlivePos = new NGAlivePos(rootMapper.ConfigRoot());
        }
    }
}
