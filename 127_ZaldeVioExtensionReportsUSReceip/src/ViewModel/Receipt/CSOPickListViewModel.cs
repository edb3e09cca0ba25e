/*
 * Builds a CSO pick list's data from a compose context. The config root gives the report settings
 * and the header. The view root, the store id and the node config build the Order. Its items are
 * flattened in receipt mode, so row depth follows nesting and nothing is merged.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public class CSOPickListViewModel : IViewModel {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public Header Header { get; private set; }
        public Order Order { get; private set; }

        public IEnumerable<OrderItemViewModel> OrderItems { get; private set; }

        public void FillFrom(ComposeContext context) {
            XmlRootMapper rootMapper = new XmlRootMapper(context);
            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());
            Header = new Header(rootMapper.ConfigRoot());
            var viewRoot = rootMapper.ViewRoot();
            // This needs ReportConfig from the lines above for the store id. The pick-list view
            // models pass this flag as false instead.
            Order = new Order(viewRoot, ReportConfig.StoreId, context.NodeConfig, true);
            OrderItems = OrderItemViewModel.CreateFrom(Order.Items);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
        }
    }
}
