/*
 * Fills the open-orders report view model. The open-orders root from an XmlRootMapper over the
 * context feeds the print date and the order list. A total is then computed from that list, while
 * ReportConfig comes from the config root and DateTimeFormats from the context's common config.
 */
#region Using directives
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenOrders;
#endregion
namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.OpenOrders
{
    public class OpenOrdersViewModel: IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; protected set; }

        public ReportConfig ReportConfig { get; protected set; }

        public PrintDate PrintDate { get; protected set; }

        public Orders Orders { get; protected set; }

        public TotalOrders Total { get; protected set; }

        public void FillFrom(ComposeContext context)
        {
            var rootMapper = new XmlRootMapper(context);

            // Fetched once and shared by PrintDate and Orders, so both read the same open-orders
            // map.
            var openOrdersRootMap = rootMapper.OpenOrdersRoot();

            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());

            PrintDate = new PrintDate(openOrdersRootMap);

            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value,context.CommomConfig.TimeFormat.Value);

            Orders = new Orders(openOrdersRootMap.Orders());

            // Built from the Orders model just assigned, not from the raw map, so Orders must be
            // filled before this line.
            Total = new TotalOrders(Orders);
        }
    }
}
