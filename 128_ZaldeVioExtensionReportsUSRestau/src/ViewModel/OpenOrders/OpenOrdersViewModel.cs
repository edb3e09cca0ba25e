/*
 * Builds the view model for an open orders report. FillFrom maps the order root from the compose
 * context, and the store node read from that root feeds the configuration, the parameters and the
 * order status.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Order;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenOrders;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.OpenOrders
{
    /// <inheritdoc />
    public class OpenOrdersViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        /// <summary>
        /// Built from the order root together with its store node and its POS node.
        /// </summary>
        public OpenOrdersParameters OpenOrdersParameters { get; private set; }
        public PrintDate PrintDate { get; private set; }
        public OpenOrdersStatus OpenOrdersStatus { get; private set; }


        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);

            IOrderRootMap orderRoot = mapperFactory.OrderRoot();
            // Store() is called again for each consumer below rather than being kept in a local,
            // so each model gets whatever node the root returns on that call.
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot(), orderRoot.Store());
            PrintDate = new PrintDate(orderRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            OpenOrdersParameters = new OpenOrdersParameters(orderRoot, orderRoot.Store(), orderRoot.PosNode());
            // The order status is built from the store node alone, not from the whole order root.
            OpenOrdersStatus = new OpenOrdersStatus(orderRoot.Store());
        }
    }
}
